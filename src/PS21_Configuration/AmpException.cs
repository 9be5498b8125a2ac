/*
 * Amplifier error exception that puts "AmpError " before its message and, as soon as it is built,
 * writes an E0100 error record to the shared log.
 */
namespace PS21_Configuration
{
    public class AmpException : System.ApplicationException
    {
        public AmpException(string Message)
            : base("AmpError " + Message)
        {
            LogRecord Rec = new LogRecord(LogRecord.RecordType.Error, "E0100", "Amplifier Error", base.Message);
            Log.Instance.Add(Rec);
        }

        public AmpException(string Message, System.Exception innerException)
            : base("AmpError " + Message, innerException)
        {
            // The inner exception's message goes on a new line, so the log record carries both
            // texts.
            string sMessage = string.Format("{0}\n{1}", base.Message, innerException.Message);
            LogRecord Rec = new LogRecord(LogRecord.RecordType.Error, "E0100", "Amplifier Error", sMessage);
            Log.Instance.Add(Rec);
        }
    }
}
