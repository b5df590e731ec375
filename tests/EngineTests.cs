using System;
using System.IO;
using System.Linq;
using Xunit;

namespace WaveFileJoiner {
	/// <summary>
	/// Tests of joining wave files through the engine.
	/// </summary>
	public class EngineTests {

		/// <summary>
		/// Writes a canonical stereo 16-bit wave file at 8000 Hz and returns its data.
		/// </summary>
		private static byte[] WriteWave(string path, int frames, byte fill) {
			byte[] data = Enumerable.Range(0, frames * 4).Select(i => (byte)(fill + i)).ToArray();
			using(BinaryWriter bw = new BinaryWriter(File.Create(path))){
				// The RIFF size counts the 36 header bytes after it plus the data; 10 frames give
				// 36 + 40 = 76.
				bw.Write("RIFF".ToCharArray()); bw.Write(36 + data.Length);
				bw.Write("WAVEfmt ".ToCharArray()); bw.Write(16); bw.Write((short)1); bw.Write((short)2);
				// Byte rate is 8000 Hz times block align 4, so 32000.
				bw.Write(8000); bw.Write(32000); bw.Write((short)4); bw.Write((short)16);
				bw.Write("data".ToCharArray()); bw.Write(data.Length); bw.Write(data);
			}
			return data;
		}

		/// <summary>
		/// Runs a join and returns what it printed.
		/// </summary>
		private static string Merge(string[] files, string outfile) {
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			// Output is captured here; finally restores the console even if the join throws.
			Console.SetOut(output);
			try{
				new Engine().Merge(files, outfile);
			}finally{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		/// <summary>
		/// After an earlier join, three sources of different lengths join in order under one header
		/// over an older, longer output file, and are deleted.
		/// </summary>
		[Fact]
		public void JoinsSourcesInOrder() {
			string dir = Directory.CreateTempSubdirectory().FullName;
			string[] files = { Path.Combine(dir, "a.wav"), Path.Combine(dir, "b.wav"), Path.Combine(dir, "c.wav") };
			byte[] data = WriteWave(files[0], 10, 0).Concat(WriteWave(files[1], 25, 100)).Concat(WriteWave(files[2], 3, 200)).ToArray();
			string outfile = Path.Combine(dir, "out.wav");
			WriteWave(outfile, 100, 0);
			Merge(new[] { outfile }, Path.Combine(dir, "old.wav"));
			// 1000 zero bytes is longer than the 196-byte joined file, so any leftover tail of the
			// old output would show.
			File.WriteAllBytes(outfile, new byte[1000]);
			string printed = Merge(files, outfile);
			Assert.Contains(StringResources.GetString(20) + "3", printed);
			using(BinaryReader r = new BinaryReader(File.OpenRead(outfile))){
				r.BaseStream.Position = 4;
				Assert.Equal(36 + data.Length, r.ReadInt32());
				r.BaseStream.Position = 22;
				Assert.Equal(2, r.ReadInt16());
				Assert.Equal(8000, r.ReadInt32());
				Assert.Equal(32000, r.ReadInt32());
				Assert.Equal(4, r.ReadInt16());
				Assert.Equal(16, r.ReadInt16());
				Assert.Equal("data", new string(r.ReadChars(4)));
				Assert.Equal(data.Length, r.ReadInt32());
				// Asking for one byte past the data makes the comparison fail if anything follows
				// it.
				Assert.Equal(data, r.ReadBytes(data.Length + 1));
			}
			Assert.DoesNotContain(files, File.Exists);
		}

		/// <summary>
		/// A missing source makes the join print its failure message and set ErrorDetail instead of throwing.
		/// </summary>
		[Fact]
		public void MissingSourcePrintsFailure() {
			string dir = Directory.CreateTempSubdirectory().FullName;
			string printed = Merge(new[] { Path.Combine(dir, "none.wav") }, Path.Combine(dir, "out.wav"));
			Assert.Contains(StringResources.GetString(162), printed);
			Assert.Contains("none.wav", Engine.ErrorDetail);
		}

	}
}
