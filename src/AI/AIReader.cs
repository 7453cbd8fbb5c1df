/*
 * Turns a packed AI file into an AIInfo. ReadAI first checks the text header, then inflates the
 * zlib payload that starts at byte 16 and maps the resulting UTF-8 JSON with LitJson. A wrong
 * identifier or a JSON mapping failure gives null, while a version mismatch only logs a warning.
 */
using System.IO;
using System.Text;
using Ionic.Zlib;
using UnityEngine;
using VelveRix;
using LitJson;

namespace AI
{
    /// <summary>
    /// AIファイルの読み込みクラス.
    /// </summary>
    public class AIReader
    {
        /// <summary>
        /// ヘッダーの解析.
        /// </summary>
        /// <param name="byteData">解凍前のAIファイルのデータ</param>
        /// <returns>ヘッダー解析成功: true 失敗: false</returns>
        private bool ReadHead(byte[] byteData)
        {
            Encoding e = Encoding.GetEncoding("utf-8");
            // Bytes 0 to 5 hold the identifier and bytes 6 to 11 the version. Each slot is cut to
            // the expected string's length before the comparison, so extra trailing bytes in the
            // six-byte slot are ignored.
            string head = e.GetString(byteData, 0, 6);
            head = head.Substring(0, AIHeadBinary.AI_ID.Length);
            if (head != AIHeadBinary.AI_ID)
            {
                return false;
            }

            string version = e.GetString(byteData, 6, 6);
            version = version.Substring(0, AIHeadBinary.AI_VER.Length);
            if (version != AIHeadBinary.AI_VER)
            {
                DWDebug.LogWarning("AIファイルのバージョンが違います。確認してください。");
            }

            return true;
        }

        /// <summary>
        /// AIファイルの種別( AIデータ or マップデータ )
        /// </summary>
        /// <param name="byteData"></param>
        /// <returns></returns>
        private AIHeadBinary.TYPE GetType(byte[] byteData)
        {
            return (AIHeadBinary.TYPE)byteData[12];
        }

        /// <summary>
        /// データ部の解析.
        /// </summary>
        /// <param name="byteData">AIファイルのデータ</param>
        /// <returns></returns>
        private string GetData(byte[] byteData)
        {
            MemoryStream dataStream = new MemoryStream();
            // Everything from byte 16 to the end is treated as compressed data.
            dataStream.Write(byteData, 16, byteData.Length - 16);
            dataStream.Seek(0, SeekOrigin.Begin);

            ZlibStream stream;
            stream = new ZlibStream(dataStream, CompressionMode.Decompress);

            byte[] buf = new byte[65536];
            int unzSize = 0;
            string s = string.Empty;
            int rs;
            while (true)
            {
                // Each read fills the free tail of the buffer, and after any nonzero read the
                // buffer grows by 65536, so there is always room for the next read. If reads
                // return 65536 and then 4464, the buffer grows twice and the following zero read
                // ends the loop at 70000 bytes.
                rs = stream.Read(buf, unzSize, buf.Length - unzSize);
                if (rs == 0)
                {
                    break;
                }
                unzSize += rs;
                System.Array.Resize<byte>(ref buf, buf.Length + 65536);
            }

            Encoding e = Encoding.GetEncoding("utf-8");
            s = e.GetString(buf, 0, unzSize);

            dataStream.Close();
            stream.Close();

            return s;
        }

        /// <summary>
        /// AIファイルの読み込み.
        /// </summary>
        /// <param name="byteData">解凍前のAIファイルのデータ</param>
        /// <returns>AIファイルの情報</returns>
        public AIInfo ReadAI(byte[] byteData)
        {
            //ヘッダーの解析
            if (!ReadHead(byteData))
            {
                return null;
            }

            //データ部の解析
            string data = GetData(byteData);

            AIInfo aiInfo = null;
            try
            {
                // Any exception from the mapping is logged and leaves aiInfo null; exceptions
                // thrown by GetData above are outside this try.
                aiInfo = JsonMapper.ToObject<AIInfo>(data);
            }
            catch
            {
                DWDebug.LogError("ERR : aiFile json errors.");
            }

            return aiInfo;
        }
    }
}
