using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace ZenmeVan
{
    public static class BBStaticCommon
    {
        public const string ScriptsFolder = "https://apps.slotmaker.example/apps/socialgameing/";

        /// <summary>
        /// One row of a compiled-game request, as the studio's tables keep it.
        /// </summary>
        public class PlayerGameTableAllRows
        {
            public string name;
            public string country;
            public string description;
            public string es2FileIdentifier;
            public string gameIcon;
            public string gameName;
            public string gameType;
            public string levelCode;
            public string sceneName;
            public string uniqueId;
            public string userIcon;
            public string isMultilevel;
        }

        /// <summary>
        /// Full paths of the files in Application.persistentDataPath that match the pattern.
        /// </summary>
        public static string[] getAllFileInGameDir(string pattern)
        {
            return Directory.GetFiles(Application.persistentDataPath, pattern);
        }

        /// <summary>
        /// Writes the list, one line per entry, to a file of that name in persistentDataPath.
        /// </summary>
        public static void saveStringList(List<string> list, string fileName)
        {
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, fileName), list);
        }

        public static List<string> getStringList(string fileName)
        {
            return new List<string>(File.ReadAllLines(Path.Combine(Application.persistentDataPath, fileName)));
        }

        public static string getCashValueFromFloat(float value)
        {
            return value.ToString("N0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the Button's interactable and its BBUIButtonMessageForUUI's enabled together.
        /// </summary>
        public static void setButton(GameObject go, bool on)
        {
            go.GetComponent<Button>().interactable = on;
            go.GetComponent<BBUIButtonMessageForUUI>().enabled = on;
        }

        /// <summary>
        /// Returns the text between the first occurrence of each char, e.g. "A(1_2)" gives "1_2".
        /// </summary>
        public static string getValueBetweenChar(char first, char second, string completeString)
        {
            int firstPos = Math.Max(completeString.IndexOf(first), 0);
            int secondPos = Math.Max(completeString.IndexOf(second), 0);
            return completeString.Substring(firstPos + 1, secondPos - firstPos - 1);
        }

        /// <summary>
        /// "RRGGBB" to a colour, the reverse of ColorToHex.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            return new Color(r / 255f, g / 255f, b / 255f);
        }

        public static string ColorToHex(Color col)
        {
            return ((byte)Math.Round(col.r * 255)).ToString("X2") + ((byte)Math.Round(col.g * 255)).ToString("X2") + ((byte)Math.Round(col.b * 255)).ToString("X2");
        }

        /// <summary>
        /// Reads back Vector2.ToString, e.g. "(1.5, 3.0)".
        /// </summary>
        public static Vector2 Vector2FromString(string value)
        {
            string[] parts = value.Trim('(', ')').Split(',');
            return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Unique, and without '_', because saved file names are split on it.
        /// </summary>
        public static string getRandUniqueIdentifier()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Shows the ad unless the remove-ads purchase is stored.
        /// </summary>
        public static void ShowAdPlacement(string placement)
        {
            if (!PlayerPrefs.HasKey("REMOVE_ADV") && Advertisement.IsReady(placement))
            {
                Advertisement.Show(placement);
            }
        }

        /// <summary>
        /// The server answers "countryCode;address", stored as countryCode and playerIpAddr.
        /// </summary>
        public static IEnumerator GetCountryCodeViaIP()
        {
            WWW w = new WWW(ScriptsFolder + "get_country_code.php");
            yield return w;
            Debug.Log("GetCountryCodeViaIP : " + w.text + " error : " + w.error);
            if (string.IsNullOrEmpty(w.error))
            {
                string[] answer = w.text.Trim().Split(';');
                PlayerPrefs.SetString("countryCode", answer[0]);
                PlayerPrefs.SetString("playerIpAddr", answer[1]);
            }
        }

        public static IEnumerator getGlobalGeneralInfo(string key, Action<string> callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("key", key);
            WWW w = new WWW(ScriptsFolder + "get_global_general_info.php", form);
            yield return w;
            callback(w.text.Trim());
        }

        /// <summary>
        /// Registers the player's nickname for that purchase.
        /// </summary>
        public static IEnumerator insertNickForInAppCheck(string inAppId)
        {
            WWWForm form = new WWWForm();
            form.AddField("nickname", PlayerPrefs.GetString("PlayerNickName"));
            form.AddField("inappid", inAppId);
            WWW w = new WWW(ScriptsFolder + "insert_nick_for_inapp.php", form);
            yield return w;
            Debug.Log("insertNickForInAppCheck : " + w.text + " error : " + w.error);
        }

        /// <summary>
        /// Appends the row to the table; the callback gets whether the server stored it.
        /// </summary>
        public static IEnumerator insertNewApkrequest(string table, string uniqueId, string eMail, PlayerGameTableAllRows row, Action<bool> callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("table", table);
            form.AddField("uniqueId", uniqueId);
            form.AddField("eMail", eMail);
            form.AddField("row", string.Join("|", row.name, row.country, row.description, row.es2FileIdentifier, row.gameIcon, row.gameName,
                row.gameType, row.levelCode, row.sceneName, row.uniqueId, row.userIcon, row.isMultilevel));
            WWW w = new WWW(ScriptsFolder + "insert_new_apk_request.php", form);
            yield return w;
            callback(string.IsNullOrEmpty(w.error) && w.text.Contains("*OK*"));
        }
    }
}
