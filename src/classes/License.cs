/*
 * Keeps a single shared record of the program's license state. The state is stored as encrypted
 * "status:date" text in a hidden file under a subfolder of the user's application data folder.
 * CreateLicenseFile makes a seven-day trial file on first run and records a creation date through
 * CRegistry; it throws NoLicenseException when that registry value exists without the file, or
 * when the file carries the Archive attribute. ReadLicenseFile decrypts the file into the fields
 * exposed by LicenseStat and DeadLine, and UpdateLicenseFile rewrites the file as registered.
 * Crypt performs the Rijndael encryption and decryption for both directions.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Security;
using Microsoft.Win32;
using System.Windows.Forms;
using IrPhotoServ.Properties;

namespace IrPhotoServ.classes
{
    class License
    {
        //-------------------------------------------------
        // Constants
        //-------------------------------------------------
        // ライセンスファイル名。ドット検索で検索できないように細工
        private const string LICENSE_FILE = @"\$$_009OqP324#X9qa358.dat";
        /// <summary>
        /// IsMatchLicenseKey compares trimmed user input against this constant.
        /// </summary>
        private const string LICENSE_KEY = "LICENSE-KEY-PLACEHOLDER";
        /// <summary>
        /// These status words are written before the colon in the file; any other text read back
        /// counts as a trial.
        /// </summary>
        private const string STAT_REGISTERED = "registered";
        private const string STAT_DURING_TRIAL = "trial";

        //-------------------------------------------------
        // Public Define
        //-------------------------------------------------
        public enum LICENSE_STAT
        {
            REGISTERED = 0, 
            DURING_TRIAL = 1
        };
        public enum LicenseFileExist
        {
            EXIST = 0, 
            NOT_EXIST = 1
        };

        //-------------------------------------------------
        // Field(s)
        //-------------------------------------------------
        private static License _instance;

        /// <summary>
        /// Holds the text read before the colon, or STAT_REGISTERED after UpdateLicenseFile; it
        /// stays null until one of those runs, which LicenseStat reports as DURING_TRIAL.
        /// </summary>
        private string _szLicenseStat;                  // 中はenum型なので、この変数でそれを読み取る
        /// <summary>
        /// Stays DateTime.MinValue until ReadLicenseFile or UpdateLicenseFile sets it.
        /// </summary>
        private DateTime _dtDeadLine;                   // 期限

        //-------------------------------------------------
        // Property(s)
        //-------------------------------------------------
        public LICENSE_STAT LicenseStat
        {
            get
            {
                // Only an exact match counts as registered; for example "trial", null or any other
                // word all map to DURING_TRIAL.
                if (_szLicenseStat == STAT_REGISTERED)
                {
                    return LICENSE_STAT.REGISTERED;
                }
                else
                {
                    return LICENSE_STAT.DURING_TRIAL;
                }
            }
        }
        public DateTime DeadLine
        {
            get
            {
                // For a registered license this is the day the file was last read or updated, not
                // an expiry date.
                return _dtDeadLine;
            }
        }

        //-------------------------------------------------
        // Constructor(s)
        //-------------------------------------------------
        private License()
        {
            ;
        }
        /// <summary>
        /// Creates the instance on the first call and returns the same object afterwards, so the
        /// fields filled by ReadLicenseFile are shared by every caller.
        /// </summary>
        public static License GetInstance()
        {
            if (_instance == null)
            {
                _instance = new License();
            }
            return _instance;
        }

        //-------------------------------------------------
        // Method(s)
        //-------------------------------------------------

        // ライセンスファイルが存在せぬ場合、動作試験版(7日間有効)として作る
        // 返り値で、すでにライセンスファイルがあるかどうかを返す
        public LicenseFileExist CreateLicenseFile()
        {

            //-------------------------------------------------
            // パス作成
            //  Applicationフォルダー\melnebex
            //-------------------------------------------------
            string szPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (String.IsNullOrEmpty(szPath))
            {
                // 所定のフォルダーが存在しないというのは深刻なのでエラーにする
                throw new NoLicenseException("所定のフォルダーが存在しない.");
            }
            // LICENSE_FILE begins with a backslash, so appending it later joins the file name onto
            // this folder.
            szPath += "\\melnebex";
            if (!Directory.Exists(szPath))
            {
                Directory.CreateDirectory(szPath);
            }

            //-------------------------------------------------
            // 基本的にライセンスファイルがない・アクセス不能の場合、
            // レジストリにCreatedキーがあればライセンスファイルが
            // 違反によって削除されたとみなすことにする。
            // レジストリがない場合は初回起動とみなす
            //-------------------------------------------------
            szPath += LICENSE_FILE;
            // An existing file is accepted here without reading its contents; the contents are
            // checked later by ReadLicenseFile.
            if (File.Exists(szPath))
            {
                FileAttributes oldFaLiccense = File.GetAttributes(szPath);
                // Files written by this class have their attributes replaced with Hidden and
                // Encrypted, so an Archive flag is taken to mean the file was altered elsewhere,
                // and the method throws instead of returning EXIST.
                if ((oldFaLiccense & FileAttributes.Archive) == FileAttributes.Archive)
                {
                    // 属性不正だと通常アクセス不能に追い込まれたと判断する
                    throw new NoLicenseException(Resources.LICENSE_ERROR);
                }
                return LicenseFileExist.EXIST;
            }

            // ---ライセンスファイルがない場合---
            // CRegistryにCreatedの値があればそれで判断をする
            string szCreated = CRegistry.GetCreatedValue();
            // A creation date in the registry with no file means the program ran before, so no new
            // trial is granted.
            if (String.IsNullOrEmpty(szCreated) == false)
            {
                // レジストリがあるのに、ライセンスファイルがない場合、以前に起動していたということでNGにする
                throw new NoLicenseException(Resources.LICENSE_ERROR);
            }

            // 1. 文字列を作る
            string szLicenseInfo = String.Format("{0}:{1}", STAT_DURING_TRIAL, DateTime.Today.AddDays(7).ToString("yyyy/MM/dd"));
            // 1. byte配列化
            byte[] rgbSrc = Encoding.UTF8.GetBytes(szLicenseInfo);
            // 2. 暗号化
            Crypt crypt = new Crypt();
            // The plaintext is the trial status word, a colon and the date seven days after today
            // in yyyy/MM/dd form; ReadLicenseFile later splits it on that colon and parses the
            // date as the deadline.
            byte[] rgbDst = crypt.Encrypt(rgbSrc);
            // 3. 書き込み
            using (FileStream fs = new FileStream(szPath, FileMode.Create, FileAccess.Write))
            {
                // FileMode.Create truncates any existing file, so only the new ciphertext remains.
                fs.Write(rgbDst, 0, rgbDst.Length);
                fs.Flush();
            }

            //-------------------------------------------------
            // ファイル属性を"隠しファイル+暗号化ファイル"にする
            //-------------------------------------------------
            File.SetAttributes(szPath, FileAttributes.Hidden | FileAttributes.Encrypted);

            //-------------------------------------------------
            // レジストリにインストール日付を記録する
            //-------------------------------------------------
            CRegistry.SetCreatedValue(DateTime.Today.ToString("yyyy/MM/dd"));
            // The file is written before the registry value is set; if writing throws, the
            // registry stays empty and the next run is treated as a first run again.
            return LicenseFileExist.NOT_EXIST;
        }

        //-------------------------------------------------
        // ライセンスファイルの更新なり
        //-------------------------------------------------
        public void UpdateLicenseFile()
        {
            //-------------------------------------------------
            // パス作成
            //  Applicationフォルダー\melnebex
            // ファイル名はLICENSE_FILEで指定する
            //-------------------------------------------------
            string szPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // This path is spelled out in full and must stay identical to the folder plus
            // LICENSE_FILE used by CreateLicenseFile, or the file will not be found.
            szPath += @"\melnebex\$$_009OqP324#X9qa358.dat";
            if (!File.Exists(szPath))
            {
                // CreateLicenseFile must have run first, since this method only replaces an
                // existing file.
                throw new NoLicenseException("ライセンスファイルが存在しない.");
            }

            // 1. 文字列を作る
            string szState = String.Format("{0}:{1}", STAT_REGISTERED, DateTime.Today.ToString("yyyy/MM/dd"));

            // 1. byte配列化
            byte[] rgbSrc = Encoding.UTF8.GetBytes(szState);
            // 2. 暗号化
            Crypt crypt = new Crypt();
            // The plaintext is "registered", a colon and today's date; ReadLicenseFile ignores
            // that date for registered status and uses the current day instead.
            byte[] rgbDst = crypt.Encrypt(rgbSrc);

            // 3. 書き込み
            File.SetAttributes(szPath, FileAttributes.Normal);
            using (FileStream fs = new FileStream(szPath, FileMode.Create, FileAccess.Write))
            {
                fs.Write(rgbDst, 0, rgbDst.Length);
                fs.Flush();
            }

            // ファイル属性を"隠しファイル+暗号化ファイル"にする
            File.SetAttributes(szPath, FileAttributes.Hidden | FileAttributes.Encrypted);

            // メンバを更新しなければならぬ
            _szLicenseStat = STAT_REGISTERED;
            // 本日無期限の状態を示す
            _dtDeadLine = DateTime.Today;
        }

        //-------------------------------------------------
        // サーバスタート時にチェックするが、
        // あわせてメンバにデータを持たせる
        //-------------------------------------------------
        public void ReadLicenseFile()
        {
            //-------------------------------------------------
            // パス作成
            //  Applicationフォルダー\melnebex
            // ファイル名はLICENSE_FILEで指定する
            //-------------------------------------------------
            string szPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            szPath += @"\melnebex\$$_009OqP324#X9qa358.dat";
            if (!File.Exists(szPath))
            {
                throw new NoLicenseException("ライセンスファイルが存在しない.");
            }

            // このファイルの容量
            Int32 lSize = (Int32)(new FileInfo(szPath)).Length;
            // The buffer is sized to the whole file so the complete ciphertext is passed to
            // Decrypt in one piece.
            byte[] rgbSrc = new byte[lSize];
            // 読み込み
            using (FileStream fs = new FileStream(szPath, FileMode.Open, FileAccess.Read))
            {
                fs.Read(rgbSrc, 0, lSize);
            }

            // ここから解釈
            Crypt crypt = new Crypt();
            // Errors raised while decrypting are not caught here and reach the caller as they are.
            byte[] rgbDst = crypt.Decrypt(rgbSrc);
            // 文字配列に戻して、コロンで分離する
            string szLicense = Encoding.UTF8.GetString(rgbDst);
            // A well-formed file yields the status word in rgsz[0] and the date text in rgsz[1].
            string[] rgsz = szLicense.Split(':');

            // 取れなかったら完上げ
            if (String.IsNullOrEmpty(rgsz[0]) || String.IsNullOrEmpty(rgsz[1]))
            {
                // Either part being empty means the file is unusable, so a NoLicenseException is
                // raised.
                throw new NoLicenseException("不正なライセンスファイル.");
            }

            //--------------------------------------------
            // 登録後の状態の場合、本日を設定して終了
            //--------------------------------------------
            _szLicenseStat = rgsz[0];
            // A registered status gets today as its deadline; any other status parses the stored
            // date, so "trial" plus a date seven days after creation becomes DeadLine, and
            // unparsable date text throws from DateTime.Parse.
            _dtDeadLine = LicenseStat == LICENSE_STAT.REGISTERED ? DateTime.Today : DateTime.Parse(rgsz[1]);
        }

        //-------------------------------------------------
        // ライセンスキー判定(FormLicenseKeyで使用)
        //-------------------------------------------------
        public bool IsMatchLicenseKey(string szTarget)
        {
            // Leading and trailing whitespace is ignored, but the comparison is exact and
            // case-sensitive; a null argument throws on Trim.
            if (szTarget.Trim() == LICENSE_KEY)
            {
                return true;
            }
            return false;
        }
    }

    //-------------------------------------------------
    // ライセンスのことに関する例外クラス
    //-------------------------------------------------
    class NoLicenseException : Exception
    {
        public NoLicenseException() { }
        /// <summary>
        /// Carries a message that explains why the license check failed.
        /// </summary>
        public NoLicenseException(String sMsg) : base(sMsg) { }
    }

    //-------------------------------------------------
    // Cryptクラス
    //-------------------------------------------------
    public class Crypt
    {
        // 固定鍵・IV
        private const String DEFAULT_KEY = "KEY_PLACEHOLDER_0123456789ABCDEF";
        /// <summary>
        /// Converted to ASCII bytes, these must be a valid Rijndael key size and an IV matching the
        /// block size, or CreateEncryptor rejects them.
        /// </summary>
        private const String DEFAULT_IV = "IV_PLACEHOLDER00";

        // byte変換された鍵・IV
        private byte[] _rgbKey;
        private byte[] _rgbIV;

        //-------------------------------------------------
        // デフォルトコンストラクタ
        //-------------------------------------------------
        public Crypt() : this(DEFAULT_KEY,DEFAULT_IV)
        { ; }

        //-------------------------------------------------
        // メインコンストラクタ
        //-------------------------------------------------
        public Crypt(String sKey, String sIV)
        {
            // Encoding.ASCII turns characters outside ASCII into '?', so such characters in a key
            // would not survive conversion.
            _rgbKey = Encoding.ASCII.GetBytes(sKey);
            _rgbIV = Encoding.ASCII.GetBytes(sIV);
        }

        //-------------------------------------------------
        // 暗号化-バイト配列->バイト配列
        //------------------------------------------------- 
        public byte[] Encrypt(byte[] rgbUncoded)
        {
            // RijndaelManaged defaults to CBC mode with PKCS7 padding, so output is rounded up to
            // 16-byte blocks; for example, 20 bytes of plaintext become 32 bytes.
            RijndaelManaged rijndael = new RijndaelManaged();
            ICryptoTransform transform = rijndael.CreateEncryptor(_rgbKey, _rgbIV);
            return Perform(rgbUncoded, transform);
        }

        //-------------------------------------------------
        // 復号化-バイト配列->バイト配列
        //------------------------------------------------- 
        public byte[] Decrypt(byte[] rgbCoded)
        {
            // Decryption only succeeds with the same key and IV that Encrypt used, which the
            // default constructor guarantees for license files.
            RijndaelManaged rijndael = new RijndaelManaged();
            ICryptoTransform transform = rijndael.CreateDecryptor(_rgbKey, _rgbIV);
            return Perform(rgbCoded, transform);
        }

        // ------------------------------ //
        // ---- PROTECTED METHODS ------- //
        // ------------------------------ //
        protected byte[] Perform(byte[] rgbSource, ICryptoTransform transform)
        {
            byte[] rgbDestil;
            // Create the streams used for encryption. 
            using (MemoryStream sourceStream = new MemoryStream())
            {
                // The transform writes its output into the memory stream, which collects the whole
                // result.
                using (CryptoStream cryptoStream = new CryptoStream(sourceStream,
                                                                    transform,
                                                                    CryptoStreamMode.Write))
                {
                    // Send the data through the CryptStream.
                    cryptoStream.Write(rgbSource, 0, rgbSource.Length);
                    // FlushFinalBlock adds or strips padding on the last block; without it the
                    // final block would be missing from the result.
                    cryptoStream.FlushFinalBlock();
                    // The array is copied out while the streams are still open, just before both
                    // are disposed.
                    rgbDestil = sourceStream.ToArray();
                }
            }
            return rgbDestil;
        }
    }
}
