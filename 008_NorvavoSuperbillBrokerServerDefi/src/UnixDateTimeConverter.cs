/*
 * Json.NET converter that writes a DateTime as whole milliseconds since the Unix epoch and reads
 * such an integer back into a DateTime.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public class UnixDateTimeConverter : DateTimeConverterBase
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.Integer)
            {
                throw new Exception(string.Format("Unexpected token parsing date. Expected Integer, got {0}.", reader.TokenType));
            }

            // The value is unboxed straight to long, which matches how the reader stores integer
            // tokens, so 86400000 becomes the epoch plus one day. The result has
            // DateTimeKind.Unspecified and no zone shift is applied.
            var ticks = (long) reader.Value;
            var date = new DateTime(1970, 1, 1);
            date = date.AddMilliseconds(ticks);
            return date;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            object jsonValue = "";
            // Writes the milliseconds from 1970-01-01 that the reader takes, and a non-date value
            // is written as an empty string.
            if (value is DateTime)
            {              
                jsonValue = (long)(Convert.ToDateTime(value) - new DateTime(1970, 1, 1)).TotalMilliseconds;
            }
            writer.WriteValue(jsonValue);
        }
    }
}
