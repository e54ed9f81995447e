namespace NIRS_brinelix_HAL.Device.TriNIRmPx
{
    /// <summary>
    /// Text command names sent to the device. Getters start with g, setters with s, and actions
    /// with x.
    /// </summary>
    public struct Command
    {

        #region Device info
        public const string GetDeviceType = "gtype";
        public const string GetDeviceId = "gdid";
        
        /// <summary>
        /// Used for DFMlog measuremnt app Device identification for Bluetooth connection. 
        /// </summary>
        public const string LabviewIdentification2 = "BD";

        #endregion

        #region Register

        /// <summary>
        /// Set single ADC register value. (16 bit)
        /// </summary>
        public const string SetADCRegister = "sadcreg";
        /// <summary>
        /// Get single ADC register value. (16 bit)
        /// </summary>
        public const string GetADCRegister = "gadcreg";
        /// <summary>
        /// Set multiple ADC registers. (Set sixteen ADC registers at once).
        /// </summary>
        public const string SetADCRegisters = "sadcregs";
        /// <summary>
        /// Get multiple ADC registers, will get sixteen registers at once.
        /// </summary>
        public const string GetADCRegisters = "gadcregs";
        /// <summary>
        /// Set single ADC subregisters, with one additional 16 bit subregister address
        /// </summary>
        public const string SetADCSubRegister = "sadsubcreg";
        /// <summary>
        /// Get single ADC subregister
        /// </summary>
        public const string GetADCSubRegister = "gadsubcreg";
        /// <summary>
        /// Set ADC sixteen consecutive subregisters
        /// </summary>
        public const string SetADCSubRegisters = "sadsubcregs";
        /// <summary>
        /// Get ADC sixteen consecutive subregisters
        /// </summary>
        public const string GetADCSubRegisters = "gadsubcregs";

        #endregion

        #region Sample
        public const string GetADCSample = "gadcsample";
        public const string GetADCSample16bit = "gadcsample16";
       
        public const string GetTemperatureADC1 = "gtemp_adc1";
        public const string GetTemperatureADC2 = "gtemp_adc2";     
        public const string GetTemperatureSensor = "gtemp_sensor";
        #endregion

        #region Measurement

        /// <summary>
        /// These frame measurement commands use uppercase two-letter names, unlike the others.
        /// </summary>
        public const string PerformFrameMeasurement = "PM";
        public const string EndMeasurement = "EM";
        #endregion

        #region GPIO
        public const string SetGPIOValue = "sgpio";
        public const string GetGPIOValue = "ggpio";
        #endregion

        #region DAC
        /// <summary>
        /// Set DAC value
        /// </summary>
        public const string SetDACValue = "sdacval";
        /// <summary>
        /// Get DAC value
        /// </summary>
        public const string GetDACValue = "gdacval";
        /// <summary>
        /// Set up DAC waveform
        /// </summary>
        public const string SetDACWaveform = "sdac";
        /// <summary>
        /// Set up pure sinusoid waveform
        /// </summary>
        public const string SetDACSineWaveform = "sdacsine";
        #endregion

        #region ADC
        public const string SetADCGains = "sadcgains";
        public const string DebugADC = "xadcdump";
        public const string ResetADC = "xadcreset";
        #endregion

        #region Power management
        public const string SetSamplingFrequency = "ssf";
        public const string GetSamplingFrequency = "gsf";
        public const string SetPowerMode = "spmode";
        #endregion

        #region Data format
        public const string SetDataFormatOld = "sdataformat_old";
        public const string SetDataFormatFrame = "sdataformat_frame";
        public const string SetDataFormatASCII = "sdataformat_ascii";
        public const string GetDataFormat = "gdataformat";
        #endregion

        #region System control
        public const string GetResetReason = "greset";
        #endregion

        #region Time
        public const string SetTime = "sti";
        public const string GetTime = "gti";
        #endregion

        public const string RestartDevice = "xrs";

        #region Lamp heatup

        public const string SetLampHeatupTime = "slht";
        public const string GetLampHeatupTime = "glht";
        #endregion

        #region Lamp Modulation
        public const string SetLampModulationEnabled = "sle";
        public const string GetLampModulationEnabled = "gle";
        #endregion

        #region DFT measurement
        /// <summary>
        /// Normal DFT measurement command, with lamp modulation enabled.
        /// 
        /// Returns 205 active pixels.
        /// 
        /// Default target DFT frequency is at 150 Hz.
        /// </summary>
        public const string DoDFTMeasurementDFT = "xm";
        /// <summary>
        /// DFT measurement with lamp modulation disabled.
        ///
        /// Returns 205 active pixels.
        /// 
        /// Default DFT target frequency is at 50 Hz.
        /// </summary>
        public const string DoDFTMeasurementDFTlo = "xdm_dft-nolamp";     
        /// <summary>
        /// 
        /// DFT measurement without lamp controls
        /// 
        /// This will return all 256 active and inactive pixel samples 
        /// as the measurement result.
        /// 
        /// Default DFT frequency is at 150 Hz.
        /// </summary>
        public const string DoDFTMeasurement_nc = "xdm_nc";   
        /// <summary>
        /// DFT measurement without lamp controls, with low frequency detction (50 Hz).
        /// 
        /// This will return all 256 active and inactive pixel samples 
        /// as the measurement result.
        /// 
        /// Default DFT frequency is at 50 Hz.
        /// </summary>
        public const string DoDFTMeasurement_lonc = "xdm_lonc";      
        #endregion

        /// <summary>
        /// After this command the device enters its DFU bootloader.
        /// </summary>
        public const string JumpToDFUBootloader = "xbootdfu";
        public const string GetVersion = "gv";

        public const string GetModulationFrequency = "gmf";

        #region DFT			
        /// <summary>
        /// Sets DFT count per periods
        /// </summary>
        public const string SetDFTLength = "sdl";
        /// <summary>
        /// Gets DFT count per periods
        /// </summary>
        public const string GetDFTLength = "gdl";
        /// <summary>
        /// Sets DFT period per data frame
        /// </summary>
        public const string SetDFTPeriod = "sdp";
        /// <summary>
        /// Gets DFT period per data frame
        /// </summary>
        public const string GetDFTPeriod = "gdp";
        /// <summary>
        /// Sets target DFT frequency
        /// </summary>
        public const string SetTargetFrequency = "stf";
        /// <summary>
        /// Gets target DFT frequency
        /// </summary>
        public const string GetTargetFrequency = "gtf";   
        #endregion

        #region LOG/BUG			
        /// <summary>
        /// Starts or stops the little log for extra informations.
        /// </summary>
        public const string SetDebugEnabled = "sdebug";    
        #endregion

        #region BLUETOOTH CONFIG
        public const string SetBluetoothConfigDevname = "sblc_devname";
        public const string SetBluetoothConfigMTU = "sblc_mtu";
        public const string SetBluetoothConfigTxpower = "sblc_txpower";  
        public const string SetBluetoothConfigBonding = "sblc_bonding";   
        public const string SetBluetoothConfigSecurity = "sblc_security"; 
        public const string SetBluetoothConfigEnabled = "sblc_enabled";  
        public const string SetBluetoothConfigPin = "sblc_pin";  
        public const string GetBluetoothConfigDevname = "gblc_devname";  
        public const string GetBluetoothConfigMTU = "gblc_mtu";  
        /// <summary>
        /// This RSSI is the value that CreateSpectrum can store in spectrum metadata.
        /// </summary>
        public const string GetBluetoothConfigRSSI = "gblc_rssi";    
        public const string GetBluetoothConfigTxpower = "gblc_txpower";  
        public const string GetBluetoothConfigBonding = "gblc_bonding";  
        public const string GetBluetoothConfigSecurity = "gblc_security";  
        public const string GetBluetoothConfigFw = "gblc_fw";   
        public const string GetBluetoothConfigHostmac = "gblc_hostmac";  
        public const string GetBluetoothConfigMymac = "gblc_mymac";   
        public const string GetBluetoothConfigEnabled = "gblc_enabled";   
        public const string GetBluetoothConfigPin = "gblc_pin";   
        public const string GetBluetoothConfigStatus = "gblc_status";   
        public const string ConnectBluetooth = "xblcon";  
        #endregion

        /// <summary>
        /// A wavelength array from this command can feed the MpxCalibration constructor, where
        /// positive entries mark the active pixels.
        /// </summary>
        public const string GetWavelengthCalibration = "gwcalib";
        public const string SendFakeSpectrum = "gcalref";

    }
}
