/*
 * Plain log entry whose ToString joins the type, the round-trip ("o") creation timestamp and the
 * message with hyphens.
 */
using System;

namespace Velbelor.Windows.Logic.Log
{
    public sealed class Log
    {
        public Guid LogId { get; set; }
        public DateTime CreatedOn { get; set; }
        public LogTypes Type { get; set; }

        public string Message { get; set; }

        public override string ToString()
        {
            return string.Format("{0}-{1}-{2}", Type.ToString(), CreatedOn.ToString("o"), Message);
        }
    }


}
