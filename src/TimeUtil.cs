/*
 * Converts between DateTime and the server's timestamp string using the invariant culture. The
 * format appends a literal Z, and the time itself is written as given, without conversion.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Briletec {
    public class TimeUtil {
        public static string GetServerTimeString( DateTime dateTime ) {
            return dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
        }

        public static DateTime GetServerDateTime( string serverTimeString ) {
            return DateTime.Parse(serverTimeString, CultureInfo.InvariantCulture);
        }
    }
}
