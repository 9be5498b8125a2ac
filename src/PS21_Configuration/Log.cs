using System;

namespace PS21_Configuration
{
    /// <summary>
    /// One entry of the program's log.
    /// </summary>
    public class LogRecord
    {
        /// <summary>Kind of a log entry.</summary>
        public enum RecordType
        {
            Error
        }

        private RecordType m_eType;
        private string m_sCode;
        private string m_sTitle;
        private string m_sDescription;
        private DateTime m_Time = DateTime.Now;

        /// <summary>
        /// Makes an entry of the given type, code, title and description.
        /// </summary>
        public LogRecord(RecordType Type, string Code, string Title, string Description)
        {
            m_eType = Type;
            m_sCode = Code;
            m_sTitle = Title;
            m_sDescription = Description;
        }

        /// <summary>
        /// The entry as one line.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2} {3}: {4}", m_Time, m_eType, m_sCode, m_sTitle,
                m_sDescription.Replace('\n', ' '));
        }
    }

    /// <summary>
    /// The program's log: each record is written as one line to the console.
    /// </summary>
    public class Log
    {
        private static readonly Log m_Instance = new Log();

        /// <summary>The program's log.</summary>
        public static Log Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// Writes the record.
        /// </summary>
        public void Add(LogRecord Record)
        {
            Console.WriteLine(Record.ToString());
        }
    }
}
