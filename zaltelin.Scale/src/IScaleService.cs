/*
 * Operations shared by both scale services. BaseScaleService supplies the event, Initialize,
 * Close, IsOpen and ReConnect, and each subclass supplies validation, polling, Zero and Tare.
 */
using zaltelin.Scale.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace zaltelin.Scale
{
    public interface IScaleService
    {
        event Action<WeightResult> WeightRecived;
        bool Initialize(string portName, BaudRate rate = BaudRate._9600, ConnectionParameters parameters = ConnectionParameters.n81);
        void Close();
        bool IsOpen();
        bool ReConnect();
        Task<bool> ValidateConnection();
        Task<decimal> WaitUntilStable(CancellationToken cancellationToken = default, int delay = 400);
        void Zero();
        void Tare();
    }
}
