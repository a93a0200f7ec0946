/*
 * Drives the fawag and elzab scale services through a SocatPair. The service opens Near, while the
 * test reads what was sent with Read and queues replies with Answer. The tests check that
 * Initialize must come before reads and reconnects, which connection-check replies each scale
 * accepts, how WaitUntilStable passes over unstable frames while still raising WeightRecived for
 * each one, and which commands zero and tare send.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using zaltelin.Scale.Exceptions;
using zaltelin.Scale.Services;

namespace zaltelin.Scale.Tests
{
    public class ScaleServiceTests
    {
        /// <summary>
        /// Digits run last to first: FawagStable reads 12.5 with status 0x20, and FawagUnstable
        /// reads 6.000 with status 0x00.
        /// </summary>
        private static readonly byte[] FawagStable = { 2, (byte)'0', (byte)'0', (byte)'5', (byte)'2', (byte)'1', (byte)'0', (byte)'3', 0x20, 3 };
        private static readonly byte[] FawagUnstable = { 2, (byte)'0', (byte)'0', (byte)'0', (byte)'6', (byte)'0', (byte)'0', (byte)'3', 0x00, 3 };

        private static FawagScaleService Fawag() => new FawagScaleService(NullLogger<FawagScaleService>.Instance);
        private static ElzabScaleService Elzab() => new ElzabScaleService(NullLogger<FawagScaleService>.Instance);

        [Fact]
        public async Task Connection_OpensClosesAndReconnects_AndReadsNeedInitialize()
        {
            var scale = Fawag();
            Assert.False(scale.IsOpen());
            // Without Initialize, both ReConnect and WaitUntilStable throw
            // NotInitializedException.
            Assert.Throws<NotInitializedException>(() => scale.ReConnect());
            await Assert.ThrowsAsync<NotInitializedException>(() => scale.WaitUntilStable());

            using var pair = new SocatPair();
            Assert.True(scale.Initialize(pair.Near));
            Assert.True(scale.IsOpen());
            scale.Close();
            Assert.False(scale.IsOpen());
            // After Close, ReConnect reopens the port that was given to Initialize.
            Assert.True(scale.ReConnect());
            scale.Close();
        }

        [Fact]
        public async Task Fawag_ValidateConnection_AcceptsOnlyTheIdentificationReply()
        {
            using var pair = new SocatPair();
            var scale = Fawag();
            scale.Initialize(pair.Near);

            // The queued replies answer the two checks in order: the first reply passes, and the
            // bare '?' reply makes the second check fail.
            var answer = pair.Answer(3, Encoding.ASCII.GetBytes(" 15.000kg\r\n"), Encoding.ASCII.GetBytes("?\r\n"));
            Assert.True(await scale.ValidateConnection());
            Assert.False(await scale.ValidateConnection());
            await answer;
        }

        [Fact]
        public async Task Fawag_WaitUntilStable_ReturnsFirstStablePositiveWeight()
        {
            CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            using var pair = new SocatPair();
            var scale = Fawag();
            var seen = new List<WeightResult>();
            scale.WeightRecived += seen.Add;
            scale.Initialize(pair.Near);

            var answer = pair.Answer(1, FawagUnstable, FawagStable);
            // The unstable 6 kg frame is passed over, so the result is the stable 12.5.
            Assert.Equal(12.5m, await scale.WaitUntilStable(delay: 100));
            await answer;
            // WeightRecived still fired for both frames, the unstable one first.
            Assert.Equal(new decimal?[] { 6m, 12.5m }, seen.ConvertAll(r => r.Weight));
            Assert.False(seen[0].Stable);
        }

        [Fact]
        public void Fawag_ZeroAndTare_SendTheirCommands()
        {
            using var pair = new SocatPair();
            var scale = Fawag();
            scale.Initialize(pair.Near);

            scale.Zero();
            // Zero sends 'B' and Tare sends 'T', each followed by CRLF.
            Assert.Equal("B\r\n", Encoding.ASCII.GetString(pair.Read(3)));
            scale.Tare();
            Assert.Equal("T\r\n", Encoding.ASCII.GetString(pair.Read(3)));
        }

        [Fact]
        public async Task Elzab_ValidateConnection_AcceptsTheSingleByte0x1d()
        {
            using var pair = new SocatPair();
            var scale = Elzab();
            scale.Initialize(pair.Near);

            // Only the single byte 0x1d is accepted, so the reply with two of them fails the
            // second check.
            var answer = pair.Answer(5, new byte[] { 0x1d }, new byte[] { 0x1d, 0x1d });
            Assert.True(await scale.ValidateConnection());
            Assert.False(await scale.ValidateConnection());
            await answer;
        }

        [Fact]
        public async Task Elzab_WaitUntilStable_ReadsExtendedAndBasicFrames()
        {
            using var pair = new SocatPair();
            var scale = Elzab();
            scale.Initialize(pair.Near);

            // The frames come in order: unstable extended, stable extended, then a basic frame
            // with no ESC.
            var answer = pair.Answer(5,
                Encoding.ASCII.GetBytes("\u001bU  1.000\r\n"),
                Encoding.ASCII.GetBytes("\u001bS  2.500\r\n"),
                Encoding.ASCII.GetBytes("   3.750\r\n"));
            // The 'U' frame at 1.000 is skipped, and the second call then takes the basic frame as
            // stable.
            Assert.Equal(2.5m, await scale.WaitUntilStable(delay: 100));
            Assert.Equal(3.75m, await scale.WaitUntilStable(delay: 100));
            await answer;
        }

        [Fact]
        public void Elzab_ZeroAndTare_AreNotSupported()
        {
            // Both throw even on a service that was never initialized.
            Assert.Throws<NotSupportedException>(() => Elzab().Zero());
            Assert.Throws<NotSupportedException>(() => Elzab().Tare());
        }
    }
}
