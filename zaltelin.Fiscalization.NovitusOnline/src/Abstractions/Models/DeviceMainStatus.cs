using zaltelin.Fiscalization.Abstractions.Enums;

namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// Overall state of the device.
    /// </summary>
    public class DeviceMainStatus
    {
        public DeviceStatus DeviceStatus { get; set; }
        public bool PaperRunningOut { get; set; }
        public bool CommandQueueEmpty { get; set; }
    }
}
