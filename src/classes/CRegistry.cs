/*
 * Static helpers that read and write string values under one fixed key in the current user's
 * registry hive; Config derives from this class to store its settings there.
 */
using System;
using Microsoft.Win32;

namespace IrPhotoServ.classes
{
    /// <summary>
    /// 共通レジストリ処理クラス
    /// </summary>
    class CRegistry
    {
        /// <summary>
        /// Relative to HKEY_CURRENT_USER, so each Windows user has separate values.
        /// </summary>
        private const String KEY_NAME = @"SOFTWARE\ElriZo\IrPhotoServ";

        /// <summary>
        /// レジストリから値を取得する
        /// </summary>
        /// <param name="valueName">取得する項目名</param>
        /// <returns>指定した項目の値</returns>
        public static String GetValue(string valueName)
        {
            string retValue;
            // Opened read-only; a missing key gives null, and so does a missing value, while a
            // non-string value makes the cast throw InvalidCastException.
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(KEY_NAME);
            if (regkey == null)
            {
                retValue = null;
            }
            else
            {
                retValue = (string)regkey.GetValue(valueName);
                regkey.Close();
            }

            return retValue;
        }

        /// <summary>
        /// レジストリに値を設定する
        /// </summary>
        /// <param name="valueName">項目名</param>
        /// <param name="value">値</param>
        public static void SetValue(string valueName, string value)
        {
            // CreateSubKey opens the key for writing and creates it first when it does not exist,
            // so the first SetValue also creates the key.
            RegistryKey regkey = Registry.CurrentUser.CreateSubKey(KEY_NAME);
            if (regkey == null)
            {
                throw new Exception("レジストリのキー作成に失敗しました。");
            }
            regkey.SetValue(valueName, value);
            regkey.Close();
        }

        /// <summary>
        /// レジストリに作成日を設定する
        /// </summary>
        /// <param name="value">作成日</param>
        public static void SetCreatedValue(string value)
        {
            // Stored as text under the value name "created" in the same key.
            SetValue("created", value);
        }

        /// <summary>
        /// レジストリから作成日を取得する
        /// </summary>
        /// <returns>作成日</returns>
        public static String GetCreatedValue()
        {
            return GetValue("created");
        }
    }
}
