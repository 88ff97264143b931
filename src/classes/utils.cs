/*
 * Helpers that return the folder holding the entry assembly and the user's Personal folder.
 */
using System;
using System.IO;

namespace IrPhotoServ.classes
{
    internal static class Utils
    {
        /// <summary>
        /// メイン実行モジュールのディレクトリを返す関数
        /// </summary>
        public static string GetCurrentDirectory()
        {
            System.Reflection.Assembly myAssembly;
            string myFolder;

            // 実行中のアセンブリ情報を取得。
            myAssembly = System.Reflection.Assembly.GetEntryAssembly();
            // アセンブリからフォルダを取得。
            myFolder = Path.GetDirectoryName(myAssembly.Location);
            // The directory part of the entry assembly's file path, without a trailing separator.
            return myFolder;
        }

        // ユーザのドキュメントフォルダ
        public static string GetUserDocumentDirectory()
        {
            // On Windows, SpecialFolder.Personal resolves to the user's Documents folder.
            return System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }
    }

    
}
