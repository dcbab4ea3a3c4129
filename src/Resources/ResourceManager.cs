/*
 * Looks up localized strings by key in a Korean, Japanese or English resource set; the second
 * argument picks the set and is also what comes back when no non-empty entry exists.
 */
using System;
using System.Resources;
using System.Text;

namespace iCheck.Resources
{
    public class ResourceManager
    {
        public static string getLanguage(string key)
        {
            return getLanguage(key, string.Empty);
        }

        public static string getLanguage(string key, string defValue)
        {
            string value = null;
            switch (defValue)
            {
                case "ko":
                case "kr":
                    value = Resource_ko.ResourceManager.GetString(key);
                    break;
                case "jp":
                case "ja":
                    value = Resource_jp.ResourceManager.GetString(key);
                    break; 
                default:
                    value = Resource_en.ResourceManager.GetString(key);
                    break;
            }
                            
            if (string.IsNullOrEmpty(value))
            {
                return defValue;
            }
            else
            {
                // Stored text carries the two characters backslash and n, turned here into real
                // line breaks.
                return value.Replace(@"\n", "\n");
            }
        }
    }
}
