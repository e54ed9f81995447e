/*
 * Holds an immutable pair of connection type and latest connection time that LiteDB stores and
 * reads back by property name.
 */
using System;
using LiteDB;
using NIRS_brineLix_App.Models.Hardware;
using ConnectionType = NIRS_brineLix_App.Models.Hardware.ConnectionType;

namespace NIRS_brineLix_App.Models.Spectrometer.Status
{
    public class ConnectionInfo
    {
        /// <summary>
        /// LiteDB rebuilds the instance through this constructor because both properties are
        /// get-only.
        /// </summary>
        [BsonCtor]
        public ConnectionInfo(ConnectionType connectionType, DateTimeOffset latestConnectionTime)
        {
            ConnectionType = connectionType;
            LatestConnectionTime = latestConnectionTime;
        }
        
        
        /// <summary>
        /// The stored key comes from nameof, so renaming this property also renames its key in
        /// stored documents.
        /// </summary>
        [BsonField(nameof(ConnectionType))]
        public ConnectionType ConnectionType { get; } 
        
        /// <summary>
        /// Same nameof key rule as ConnectionType.
        /// </summary>
        [BsonField(nameof(LatestConnectionTime))] 
        public DateTimeOffset LatestConnectionTime { get; }
    }
}
