/*
 * Checks strings against format rules: a colon-separated MAC address, a six-digit hex address, a
 * port number, a short numeric time, and whether a property value is unused by other objects of
 * the same class. Each method is static and independent and builds its regular expression on every
 * call. Only the uniqueness check reaches the server, through the shared ClientServerConnection
 * instance.
 */
using System;
using System.Linq;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.Core;
using LanneDex.CrossFire.Common.DataServiceLayer;
using System.Text.RegularExpressions;

namespace BRAVEBEX.Enterprise.Fenlemex.Common.Objects
{
    public class Validations
    {
        public static bool IsMACValid(string MACAddress)
        {
            // The anchored pattern needs exactly six uppercase hex pairs joined by colons, so
            // "00:1A:2B:3C:4D:5E" passes while lowercase or dash-separated input fails. A failed
            // match yields an empty group, so the length test below equals match success.
            Regex regex = new Regex(@"^([0-9A-F][0-9A-F]:){5}([0-9A-F][0-9A-F])$");
            Match m = regex.Match(MACAddress);
            string regexResults = "";
            regexResults = m.Groups[0].Value;

            if (regexResults.Length == 17)
            {
                return true;
            }

            return false;
        }

        public static bool IsAddressValid(string address)
        {
            // Accepts exactly six uppercase hex digits, e.g. "0A1B2C"; "0a1b2c" or seven digits
            // give an empty match and false.
            Regex regex = new Regex(@"^([0-9A-F]){6}$");
            Match m = regex.Match(address);
            string regexResults = "";
            regexResults = m.Groups[0].Value;

            if (regexResults.Length == 6)
            {
                return true;
            }

            return false;
        }

        public static bool IsPortNumberValid(string portNumber)
        {
            Regex regex = new Regex(@"([0-9])");
            Match m;
            string strPortNumber = "";
            // Any non-digit character returns false at once, so the collected digits always equal
            // the input.
            foreach (char c in portNumber)
            {
                m = regex.Match(c.ToString());
                if (!m.Success)
                {
                    return false;
                }
                strPortNumber += m.Groups[0].Value;
            }

            // Capping the length at five keeps ToInt32 from overflowing; "8080" gives true, while
            // "", "0" and "65536" give false.
            if ((strPortNumber.Length > 0) && (strPortNumber.Length < 6) && (System.Convert.ToInt32(strPortNumber) > 0) && (System.Convert.ToInt32(strPortNumber) < 65536))
            {
                return true;
            }

            return false;
        }

        public static bool IsTimeValid(string time)
        {
            Regex regex = new Regex(@"([0-9])");
            Match m;
            string strTime = "";
            foreach (char c in time)
            {
                m = regex.Match(c.ToString());
                if (!m.Success)
                {
                    return false;
                }
                strTime += m.Groups[0].Value;
            }

            // Only the digit count is checked, with no numeric range, so "0" and "999" pass but ""
            // and "1000" fail.
            if (strTime.Length > 0 && strTime.Length < 4)
            {
                return true;
            }

            return false;
        }

        // propertyName is the property to check, e.g. "Name" or "TagID"
        public static bool IsPropertyUnique(DataServiceObject dsObject, string propertyName)
        {
            ClientServerConnection csConnection = ClientServerConnection.Instance;
            DataServiceCollection items;

            // Asks the server for objects of the same class whose property equals this object's
            // current value.
            items = (DataServiceCollection)csConnection.FindCollection(dsObject.ClassType, propertyName + "=?", dsObject[propertyName]);

            // A null collection means nothing matched, so the value counts as unique.
            if (items == null)
            {
                return true;
            }

            foreach (DataServiceObject item in items)
            {
                if (String.Compare(dsObject[propertyName].ToString(), item[propertyName].ToString()) == 0)
                {
                    // We could have a duplicate key (from the db lookup's perspective).  Only a different
                    // object with the same value makes the property not unique.
                    if (dsObject.ObjectKey != item.ObjectKey) { return false; }
                }
            }
            return true;
        }
    }
}
