/*
 * USB communication error exception whose constructors log an E3100 error record as soon as it is
 * built; unlike AmpException, it keeps the message without a prefix.
 */
namespace PS21_Configuration
{
    class UsbException : System.ApplicationException
    {
        public UsbException(string Message)
            : base(Message)
        {
            LogRecord Rec = new LogRecord(LogRecord.RecordType.Error, "E3100", "USB Communication Error", base.Message);
            Log.Instance.Add(Rec);
        }

        public UsbException(string Message, System.Exception innerException)
            : base(Message, innerException)
        {
            // The logged text joins both messages with a dash, while Message itself keeps only the
            // outer text.
            string sMessage = string.Format("{0} - {1}", base.Message, innerException.Message);
            LogRecord Rec = new LogRecord(LogRecord.RecordType.Error, "E3100", "USB Communication Error", sMessage);
            Log.Instance.Add(Rec);
        }
    }
}
