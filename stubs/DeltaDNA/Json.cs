// Part of the DeltaDNA SDK stand-in (no SDK counterpart of its own): writes event parameters as
// one line of JSON. Strings, numbers and booleans as themselves, dictionaries as objects, lists
// as arrays, a Product as DeltaDNA's product object, anything else as its text.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace DeltaDNA
{
    internal static class Json
    {
        public static string Write(object value)
        {
            StringBuilder text = new StringBuilder();
            Append(text, value);
            return text.ToString();
        }

        static void Append(StringBuilder text, object value)
        {
            if (value == null)
            {
                text.Append("null");
            }
            else if (value is string)
            {
                AppendString(text, (string)value);
            }
            else if (value is bool)
            {
                text.Append((bool)value ? "true" : "false");
            }
            else if (value is float || value is double)
            {
                double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsNaN(number) || double.IsInfinity(number))
                {
                    AppendString(text, Convert.ToString(value, CultureInfo.InvariantCulture));
                }
                else
                {
                    text.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int
                || value is uint || value is long || value is ulong || value is decimal)
            {
                text.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (value is Product)
            {
                Append(text, ((Product)value).ToJsonValue());
            }
            else if (value is IDictionary)
            {
                IDictionary dictionary = (IDictionary)value;
                text.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in dictionary)
                {
                    if (!first)
                    {
                        text.Append(',');
                    }
                    first = false;
                    AppendString(text, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    text.Append(':');
                    Append(text, entry.Value);
                }
                text.Append('}');
            }
            else if (value is IEnumerable)
            {
                text.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable)value)
                {
                    if (!first)
                    {
                        text.Append(',');
                    }
                    first = false;
                    Append(text, item);
                }
                text.Append(']');
            }
            else
            {
                AppendString(text, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        static void AppendString(StringBuilder text, string value)
        {
            text.Append('"');
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"':
                        text.Append("\\\"");
                        break;
                    case '\\':
                        text.Append("\\\\");
                        break;
                    case '\n':
                        text.Append("\\n");
                        break;
                    case '\r':
                        text.Append("\\r");
                        break;
                    case '\t':
                        text.Append("\\t");
                        break;
                    default:
                        if (c < ' ')
                        {
                            text.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            text.Append(c);
                        }
                        break;
                }
            }
            text.Append('"');
        }
    }
}
