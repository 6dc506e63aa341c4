// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Util
{
    using System;
    using System.Globalization;

    // A date and time with its UTC offset.
    public class SpcfCalendar
    {
        private const string ISO8601Format = "yyyy-MM-ddTHH:mm:ss.fffzzz";
        private DateTimeOffset mTime;

        private SpcfCalendar(DateTimeOffset time)
        {
            this.mTime = time;
        }

        public static SpcfCalendar FromISO8601(string text)
        {
            SpcfParamValidator.CheckIsNotNull(text, "text");
            return new SpcfCalendar(DateTimeOffset.Parse(text, CultureInfo.InvariantCulture));
        }

        public virtual string ToISO8601()
        {
            return this.mTime.ToString(ISO8601Format, CultureInfo.InvariantCulture);
        }
    }
}
