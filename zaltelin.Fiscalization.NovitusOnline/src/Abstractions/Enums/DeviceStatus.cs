namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// Overall state of the device.
    /// </summary>
    public enum DeviceStatus
    {
        OtherwiseFunctioningController,
        ControllerInMaintenanceMode,
        ControllerIsNotFunctioning,
        PendingUserConfirmation
    }
}
