using System.IO;
using System.Text;
using AI;
using Ionic.Zlib;
using Xunit;

public class AIReaderTests
{
	/// <summary>
	/// The layout fed to ReadAI: a tag and a version, each padded with zero bytes to 6, four zero
	/// bytes, then the JSON compressed with zlib.
	/// </summary>
	static byte[] MakeFile(string tag, string json)
	{
		var file = new MemoryStream();
		file.Write(Encoding.UTF8.GetBytes(tag.PadRight(6, '\0')));
		file.Write(Encoding.UTF8.GetBytes("1.04".PadRight(6, '\0')));
		file.Write(new byte[4]);
		using (var z = new ZlibStream(file, CompressionMode.Compress, true))
		{
			z.Write(Encoding.UTF8.GetBytes(json));
		}
		return file.ToArray();
	}

	[Fact]
	public void ReadAI_ReadsTheCompressedInfo_AndRefusesAnotherTag()
	{
		string json = "{\"strategyInfos\":[{\"ID\":7,\"actIndex\":0,\"actNum\":1}],\"jobs\":[{\"jobNo\":3}]}";
		AIInfo info = new AIReader().ReadAI(MakeFile("AI", json));

		Assert.Equal(7, info.strategyInfos[0].ID);
		Assert.Equal(1, info.strategyInfos[0].actNum);
		Assert.Equal(3, info.jobs[0].jobNo);

		Assert.Null(new AIReader().ReadAI(MakeFile("XX", json)));
	}
}
