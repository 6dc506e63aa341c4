/*
 * Checks SpcfXmlConvert in three ways. It checks how text and attribute values are escaped and
 * unescaped. It round-trips each supported value type through its string form while a culture with
 * different number formatting is current. It checks that unsupported types are refused with
 * SpcfIllegalArgumentException.
 */
namespace Intuit.Spc.Foundations.Primary.Xml.Tests
{
    using Intuit.Spc.Foundations.Portability;
    using Intuit.Spc.Foundations.Portability.Reflect;
    using Intuit.Spc.Foundations.Portability.Util;
    using System;
    using System.Globalization;
    using Xunit;

    public class ConvertTests
    {
        [Fact]
        public void EscapesAndUnescapesText()
        {
            // EncodeString escapes <, > and &, and writes é as a numeric character reference, but
            // it leaves both quote marks alone. EncodeAttribute is the one that escapes the
            // quotes.
            Assert.Equal("&lt;a&gt; &amp; \"'&#233;", SpcfXmlConvert.EncodeString("<a> & \"'\u00e9"));
            Assert.Equal("&quot;&apos;", SpcfXmlConvert.EncodeAttribute("\"'"));
            // DecodeString expands &lt;, &gt;, &amp; and &#233; but keeps &quot; and &apos; as
            // written. DecodeAttribute decodes the quotes. Both pass the unknown entity &x;
            // through unchanged.
            Assert.Equal("<a> & &quot;&apos;\u00e9&x;", SpcfXmlConvert.DecodeString("&lt;a&gt; &amp; &quot;&apos;&#233;&x;"));
            Assert.Equal("\"'&x;", SpcfXmlConvert.DecodeAttribute("&quot;&apos;&x;"));
        }

        [Theory]
        [InlineData(typeof(string), "x")]
        [InlineData(typeof(int), "-42")]
        [InlineData(typeof(float), "1.5")]
        [InlineData(typeof(double), "2.25")]
        [InlineData(typeof(long), "-9000000000")]
        [InlineData(typeof(short), "-7")]
        [InlineData(typeof(byte), "255")]
        [InlineData(typeof(char), "c")]
        [InlineData(typeof(bool), "True")]
        [InlineData(typeof(DayOfWeek), "Friday")]
        [InlineData(typeof(SpcfCalendar), "2026-12-11T03:04:05.006+01:00")]
        [InlineData(typeof(SpcfUniqueId), "id-1")]
        public void ConvertsValuesToAndFromStrings(Type type, string text)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Restoring the culture in finally keeps this change from leaking into later tests on
            // the same thread, even when an assert fails.
            CultureInfo.CurrentCulture = new CultureInfo("sv-SE"); // decimal comma and a minus sign other than '-'
            try
            {
                object val = SpcfXmlConvert.ConvertStringTo(SpcfClass.CreateInstance(type), text);
                // The result must be exactly the requested type, so "255" for byte must come back
                // as a byte, not an int. Converting it back must give the same text; for
                // SpcfCalendar that includes the milliseconds and the +01:00 offset.
                Assert.IsType(type, val);
                Assert.Equal(text, SpcfXmlConvert.ToString(val));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RefusesOtherTypes()
        {
            // DateTime is refused in both directions, while the SpcfCalendar case above is
            // accepted.
            Assert.Throws<SpcfIllegalArgumentException>(() => SpcfXmlConvert.ConvertStringTo(SpcfClass.CreateInstance(typeof(DateTime)), "2026-12-11"));
            Assert.Throws<SpcfIllegalArgumentException>(() => SpcfXmlConvert.ToString(DateTime.Now));
        }
    }
}
