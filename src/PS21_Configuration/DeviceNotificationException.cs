namespace PS21_Configuration
{
    /// <summary>
    /// Error while finding USB devices or registering for their arrival and removal; logged.
    /// </summary>
    class DeviceNotificationException : System.ApplicationException
    {
        /// <summary>
        /// Creates the exception and logs it.
        /// </summary>
        public DeviceNotificationException(string Message)
            : base(Message)
        {
            LogRecord Rec = new LogRecord(LogRecord.RecordType.Error, "E3200", "USB Device Notification Error", base.Message);
            Log.Instance.Add(Rec);
        }

        /// <summary>
        /// Creates the exception around the one that caused it and logs it.
        /// </summary>
        public DeviceNotificationException(string Message, System.Exception innerException)
            : base(Message, innerException)
        {
            string sMessage = string.Format("{0} - {1}", base.Message, innerException.Message);
            LogRecord Rec = new LogRecord(LogRecord.RecordType.Error, "E3200", "USB Device Notification Error", sMessage);
            Log.Instance.Add(Rec);
        }
    }
}
