/*
 * Records which hardware features can be changed, stored through LiteDB.
 */
using LiteDB;

namespace NIRS_brineLix_App.Models.Hardware
{
    public class HardwareCapabilities
    {
        /// <summary>
        /// LiteDB builds the object with this constructor and then fills the init properties, so a
        /// flag stays false when its field is absent from the stored document.
        /// </summary>
        [BsonCtor]
        public HardwareCapabilities()
        {
        }

        public HardwareCapabilities(bool isFirmwareUpdatable, bool isIntegrationTimeAdjustable)
        {
            IsFirmwareUpdatable = isFirmwareUpdatable;
            IsIntegrationTimeAdjustable = isIntegrationTimeAdjustable;
        }

        [BsonField(nameof(IsFirmwareUpdatable))]
        public bool IsFirmwareUpdatable { get; init; }

        [BsonField(nameof(IsIntegrationTimeAdjustable))]
        public bool IsIntegrationTimeAdjustable { get; init; }
    }
}
