namespace NIRS_brinelix_HAL.Base
{
    /// <summary>
    /// Enum defines all possible connection type for connection layer
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// undefined connection type
        /// </summary>
        NONE = 0,

        /// <summary>
        /// TTY connection
        /// </summary>
        CDC = 1,

        /// <summary>
        /// Bluetooth Low Energy connection
        /// </summary>
        BLE = 2,

        /// <summary>
        /// Update via USB
        /// </summary>
        USB = 3,

        /// <summary>
        /// Bluetooth connection, the same as BLE
        /// </summary>
        BLUETOOTH = BLE,

        /// <summary>
        /// provisioning connection
        /// </summary>
        Provisioning = 4
    }
}
