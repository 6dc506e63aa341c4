/*
 * Converts between strings and typed values for XML text, and escapes or unescapes character data
 * and attribute values. The public Encode and Decode methods reject null input and then hand off
 * to one private escape or unescape loop; a flag in that loop decides whether quote and apostrophe
 * entities apply. ConvertStringTo and ToStringValue each test an SpcfClass against a chain of type
 * checks, covering primitives, enums, SpcfCalendar and SpcfUniqueId. Parsing enum text is left to
 * a subclass, which is reached through a shared instance that SpcfXmlFactory creates on first use.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;
    using Intuit.Spc.Foundations.Portability.Reflect;
    using Intuit.Spc.Foundations.Portability.Util;
    using System;
    using System.Globalization;

    public abstract class SpcfXmlConvert
    {
        /// <summary>
        /// Stays null until Instance is first read; after that the same object is returned on every
        /// read.
        /// </summary>
        private static SpcfXmlConvert sXmlConvert;

        public SpcfXmlConvert()
        {
        }

        public static string DecodeAttribute(string s)
        {
            SpcfParamValidator.CheckIsNotNull(s, "s");
            return UnescapeString(s, true);
        }

        public static string DecodeString(string s)
        {
            SpcfParamValidator.CheckIsNotNull(s, "s");
            return UnescapeString(s, false);
        }

        /// <summary>
        /// Subclass hook that turns text into a value of the given enum type. Only GetEnumValueOf
        /// calls it, through the shared Instance.
        /// </summary>
        protected abstract object DoGetEnumValueOf(SpcfClass enumType, string fromObj);

        public static string EncodeAttribute(string s)
        {
            SpcfParamValidator.CheckIsNotNull(s, "s");
            return EscapeString(s, true);
        }

        public static string EncodeString(string s)
        {
            SpcfParamValidator.CheckIsNotNull(s, "s");
            return EscapeString(s, false);
        }

        /// <summary>
        /// Copies the input one UTF-16 unit at a time. &amp;, &lt; and &gt; are always replaced,
        /// while " and ' are replaced only for attribute values. Any unit above 0x7F becomes a
        /// decimal reference, so 'é' (233) gives "&amp;#233;". A character outside the basic plane
        /// gives two references, one for each surrogate.
        /// </summary>
        private static string EscapeString(string s, bool isAttVal)
        {
            SpcfStringBuilder builder = SpcfFactory.Instance.CreateStringBuilder();
            string text = "";
            for (int i = 0; i < s.Length; i++)
            {
                // The text is reset for each character, so an empty text after the switch means
                // the character is copied unchanged.
                text = "";
                switch (s[i])
                {
                    case '&':
                        text = "&amp;";
                        break;

                    case '<':
                        text = "&lt;";
                        break;

                    case '>':
                        text = "&gt;";
                        break;

                    case '"':
                        if (isAttVal)
                        {
                            text = "&quot;";
                        }
                        break;

                    case '\'':
                        if (isAttVal)
                        {
                            text = "&apos;";
                        }
                        break;

                    default:
                        if (s[i] > '\x007f')
                        {
                            text = "&#" + ((int) s[i]) + ";";
                        }
                        break;
                }
                if (text.Length > 0)
                {
                    builder.Append(text);
                }
                else
                {
                    builder.Append(s[i]);
                }
            }
            return builder.ToString();
        }

        private static object GetEnumValueOf(SpcfClass enumType, string fromObj)
        {
            return Instance.DoGetEnumValueOf(enumType, fromObj);
        }

        /// <summary>
        /// Object and string targets return the input as it is, without a cast. Every other branch
        /// casts fromObj to string, so a non-string input throws InvalidCastException.
        /// </summary>
        public static object ConvertStringTo(SpcfClass toType, object fromObj)
        {
            SpcfParamValidator.CheckIsNotNull(toType, "toType");
            if (toType.Equals(typeof(object)))
            {
                return fromObj;
            }
            if (toType.Equals(typeof(string)))
            {
                return fromObj;
            }
            if (toType.IsSameOrSubclassOf(typeof(int)))
            {
                // This call has no format provider, so the current culture applies. "12" gives 12,
                // text that is not a number throws FormatException, and a value out of range
                // throws OverflowException.
                return Convert.ToInt32((string) fromObj);
            }
            if (toType.IsSameOrSubclassOf(typeof(float)))
            {
                // Float and double use the invariant culture, so "1.5" parses the same on every
                // machine.
                return Convert.ToSingle((string) fromObj, CultureInfo.InvariantCulture);
            }
            if (toType.IsSameOrSubclassOf(typeof(double)))
            {
                return Convert.ToDouble((string) fromObj, CultureInfo.InvariantCulture);
            }
            if (toType.IsSameOrSubclassOf(typeof(long)))
            {
                return Convert.ToInt64((string) fromObj);
            }
            if (toType.IsSameOrSubclassOf(typeof(short)))
            {
                return Convert.ToInt16((string) fromObj);
            }
            if (toType.IsSameOrSubclassOf(typeof(byte)))
            {
                return Convert.ToByte((string) fromObj);
            }
            if (toType.IsSameOrSubclassOf(typeof(char)))
            {
                // Only the first character is taken, so "abc" gives 'a', and an empty string
                // throws IndexOutOfRangeException.
                return ((string) fromObj)[0];
            }
            if (toType.IsSameOrSubclassOf(typeof(bool)))
            {
                // Convert.ToBoolean accepts "true" or "false" in any case, including the "True"
                // and "False" that ToStringValue(bool) writes; "1" throws FormatException.
                return Convert.ToBoolean((string) fromObj);
            }
            if (toType.IsEnum())
            {
                return GetEnumValueOf(toType, (string) fromObj);
            }
            if (toType.IsSameOrSubclassOf(typeof(SpcfCalendar)))
            {
                return SpcfCalendar.FromISO8601((string) fromObj);
            }
            if (toType.IsSameOrSubclassOf(typeof(SpcfUniqueId)))
            {
                return SpcfUniqueId.CreateInstance((string) fromObj);
            }
            // Reached for any target type that none of the checks above matches.
            throw new SpcfIllegalArgumentException("No string conversion from: <String> to: <" + toType.ToString() + ">.");
        }

        /// <summary>
        /// Uses the runtime type of o, so a boxed value always matches its own primitive branch in
        /// ToStringValue.
        /// </summary>
        public static string ToString(object o)
        {
            if (o == null)
            {
                return null;
            }
            return ToStringValue(o, SpcfClass.CreateInstance(o.GetType()));
        }

        public static string ToStringValue(byte val)
        {
            return Convert.ToString(val);
        }

        public static string ToStringValue(char val)
        {
            return Convert.ToString(val);
        }

        public static string ToStringValue(double val)
        {
            return Convert.ToString(val, CultureInfo.InvariantCulture);
        }

        public static string ToStringValue(short val)
        {
            return Convert.ToString(val, CultureInfo.InvariantCulture);
        }

        public static string ToStringValue(int val)
        {
            return Convert.ToString(val, CultureInfo.InvariantCulture);
        }

        public static string ToStringValue(long val)
        {
            return Convert.ToString(val, CultureInfo.InvariantCulture);
        }

        public static string ToStringValue(float val)
        {
            return Convert.ToString(val, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Primitive types are matched with Equals, so they must match exactly, and the casts
        /// unbox. A boxed int passed with a long classType therefore throws InvalidCastException.
        /// Calendar and id types also accept subclasses.
        /// </summary>
        public static string ToStringValue(object o, SpcfClass classType)
        {
            SpcfParamValidator.CheckIsNotNull(classType, "classType");
            if (o == null)
            {
                return null;
            }
            if (classType.Equals(typeof(string)))
            {
                return ToStringValue((string) o);
            }
            if (classType.Equals(typeof(int)))
            {
                return ToStringValue((int) o);
            }
            if (classType.Equals(typeof(short)))
            {
                return ToStringValue((short) o);
            }
            if (classType.Equals(typeof(long)))
            {
                return ToStringValue((long) o);
            }
            if (classType.Equals(typeof(float)))
            {
                return ToStringValue((float) o);
            }
            if (classType.Equals(typeof(double)))
            {
                return ToStringValue((double) o);
            }
            if (classType.Equals(typeof(byte)))
            {
                return ToStringValue((byte) o);
            }
            if (classType.Equals(typeof(bool)))
            {
                return ToStringValue((bool) o);
            }
            if (classType.Equals(typeof(char)))
            {
                return ToStringValue((char) o);
            }
            if (classType.IsSameOrSubclassOf(typeof(SpcfCalendar)))
            {
                return ToStringValue((SpcfCalendar) o);
            }
            if (classType.IsSameOrSubclassOf(typeof(SpcfUniqueId)))
            {
                return ToStringValue((SpcfUniqueId) o);
            }
            // Enum ToString gives the member name for a defined value and the number otherwise.
            if (classType.IsEnum())
            {
                return o.ToString();
            }
            throw new SpcfIllegalArgumentException("No string conversion for type: " + classType.ToString());
        }

        public static string ToStringValue(bool val)
        {
            return Convert.ToString(val);
        }

        public static string ToStringValue(string val)
        {
            return val.ToString();
        }

        public static string ToStringValue(SpcfCalendar calendar)
        {
            return calendar.ToISO8601();
        }

        public static string ToStringValue(SpcfUniqueId id)
        {
            return id.ToString();
        }

        /// <summary>
        /// Scans the input and, at each '&amp;', looks for the next ';' and reads the entity name
        /// between them. A recognised entity is written out, and i jumps to the ';' so the loop
        /// continues after it. For example, "a&amp;lt;b" gives "a&lt;b". When nothing is
        /// recognised, only the '&amp;' is copied and the scan goes on from the next character, so
        /// "a&amp;b" and "&amp;foo;" stay as written.
        /// </summary>
        private static string UnescapeString(string s, bool isAttVal)
        {
            SpcfStringBuilder builder = SpcfFactory.Instance.CreateStringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                int startIndex = i;
                char ch = s[i];
                if (ch == '&')
                {
                    int endIndex = s.IndexOf(';', i + 1);
                    // IndexOf returns -1 when there is no ';'. The search starts at i + 1, which
                    // is at least 1, so any match is greater than 0.
                    if (endIndex > 0)
                    {
                        string entity = s.Substring(i + 1, endIndex - (i + 1));
                        if (entity.Length > 0 && entity[0] == '#')
                        {
                            try
                            {
                                // Only decimal references are read, so "#65" gives 'A'. A hex form
                                // such as "#x41" or an empty number throws here; the catch leaves
                                // i unchanged so that the text is kept literally.
                                int code = Convert.ToInt32(entity.Substring(1), 10);
                                builder.Append((char) code);
                                i = endIndex;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (entity.Equals("lt"))
                        {
                            builder.Append("<");
                            i = endIndex;
                        }
                        else if (entity.Equals("amp"))
                        {
                            builder.Append("&");
                            i = endIndex;
                        }
                        else if (entity.Equals("gt"))
                        {
                            builder.Append(">");
                            i = endIndex;
                        }
                        else if (isAttVal)
                        {
                            if (entity.Equals("apos"))
                            {
                                builder.Append("'");
                                i = endIndex;
                            }
                            else if (entity.Equals("quot"))
                            {
                                builder.Append("\"");
                                i = endIndex;
                            }
                        }
                    }
                }
                // If i has not moved, no entity was consumed, so the current character is copied
                // as it is.
                if (i == startIndex)
                {
                    builder.Append(ch);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Creates the subclass instance through SpcfXmlFactory the first time it is read and
        /// caches it in sXmlConvert.
        /// </summary>
        private static SpcfXmlConvert Instance
        {
            get
            {
                if (sXmlConvert == null)
                {
                    sXmlConvert = SpcfXmlFactory.Instance.CreateXmlConvert();
                }
                return sXmlConvert;
            }
        }
    }
}
