using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace IrPhotoServ.classes
{
    /// <summary>
    /// Reads a JPEG's size, a few EXIF text fields and its pixel dimensions, and loads the image
    /// itself.
    /// </summary>
    class CJpegExifReferer
    {
        #region プロパティ

        private Image m_image;
        private string m_szTitle;
        private string m_szMaker;
        private string m_szModel;
        private string m_szPhotoDay;
        private int    m_nPixelWidth;
        private int    m_nPixelHeight;
        private long   m_nByteSize;

        public Image Image { get { return m_image; } }

        public string Title { get { return m_szTitle; } }

        public string Instruments { get { return m_szMaker + "/" + m_szModel; } }

        public string PhotoDay { get { return m_szPhotoDay; } }

        public int PixelWidth { get { return m_nPixelWidth; } }

        public int PixelHeight { get { return m_nPixelHeight; }}

        public long    ByteSize  { get { return m_nByteSize; } }

        #endregion

        public CJpegExifReferer(string szJpegFile)
        {
            try
            {
                // ファイルサイズを取得
                FileInfo fi = new FileInfo(szJpegFile);
                m_nByteSize = fi.Length;

                // GDI+ takes the path as it stands (Mono's MONO_IOMAP maps '\' for the file
                // classes only), so the separators are made the platform's own for it.
                using (Bitmap target = new Bitmap(szJpegFile.Replace('\\', Path.DirectorySeparatorChar))) {
                    foreach (PropertyItem prop in target.PropertyItems) {
                        // EXIF type 2 is ASCII text ending in NUL, which is why the NUL characters
                        // are trimmed below.
                        if (prop.Type == 2)                     // ASCII
                        {
                            string szBuf;
                            if (prop.Id == 270 ||       // タイトル
                                prop.Id == 271 ||       // メーカー
                                prop.Id == 272 ||       // 機種
                                prop.Id == 36867)       // 撮影日
                            {
                                szBuf = System.Text.Encoding.ASCII.GetString(prop.Value);
                                szBuf = szBuf.Trim(new char[] { '\0' });
                                szBuf = szBuf.Trim();
                                switch (prop.Id)
                                {
                                case 270:				// タイトル
                                    m_szTitle = szBuf;
                                    break;

                                case 271:				// メーカー
                                    m_szMaker = szBuf;
                                    break;

                                case 272:				// 機種
                                    m_szModel = szBuf;
                                    break;

                                case 36867:			// 撮影日
                                    if (string.IsNullOrEmpty(szBuf) == false)
                                    {
                                        // EXIF dates look like "2010:05:01 12:00:00"; the first 10
                                        // characters (or all of a shorter text) become "2010/05/01".
                                        szBuf = szBuf.Substring(0, Math.Min(10, szBuf.Length)).Replace(':', '/');
                                        m_szPhotoDay = szBuf;
                                    }
                                    break;
                                }	// switch
                            }
                        }

                        if (prop.Id == 40962 || prop.Id == 40963) {	// 画像サイズ
                            int nPixelLength = 0;
                            // EXIF dimensions can be SHORT (type 3) or LONG (type 4); with any
                            // other type the dimension is set to 0.
                            if (prop.Type == 3) {				// short
                                nPixelLength = BitConverter.ToInt16(prop.Value, 0);
                            }
                            else if (prop.Type == 4) {			// long
                                nPixelLength = BitConverter.ToInt32(prop.Value, 0);
                            }
                            switch (prop.Id) {
                                case 40962:						// 画像 幅
                                    m_nPixelWidth = nPixelLength;
                                    break;

                                case 40963:						// 画像 高さ
                                    m_nPixelHeight = nPixelLength;
                                    break;
                            }
                        }
                    }
                }
                // ファイルを読み込む他の方法ありがとです。
                using (FileStream fs = new FileStream(szJpegFile, FileMode.Open, FileAccess.Read)) {
                    // Loading from a stream rather than the path; Bitmap(path) above is disposed
                    // straight away, so it holds no lock on the file. The Image keeps reading the
                    // stream it came from, so it gets an in-memory copy that is never closed.
                    MemoryStream ms = new MemoryStream();
                    fs.CopyTo(ms);
                    m_image = Image.FromStream(ms);
                    fs.Close();
                }
            }
            catch
            {
                // Any failure resets every field, so a broken file gives zero sizes, empty strings
                // and a null Image, with no exception.
                m_nByteSize = 0;
                m_nPixelHeight = 0;
                m_nPixelWidth = 0;
                m_szMaker = string.Empty;
                m_szModel = string.Empty;
                m_szPhotoDay = string.Empty;
                m_szTitle = string.Empty;
                m_image = null;
            }
        }
    }
}
