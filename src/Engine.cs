using System;
using System.IO;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.CompilerServices;


// Contains all main source code.

namespace WaveFileJoiner {
	/// <summary>
	/// Performs all corresponding operations for the head engine.
	/// </summary>
	public class Engine {

		#region Properties

	    /// <summary>
	    /// Numerical length of wave file.
	    /// </summary>
        public int length;

	    /// <summary>
	    /// Wave file channels.
	    /// </summary>
        public short channels;

	    /// <summary>
	    /// Wave file sample rate.
	    /// </summary>
	    public int samplerate;

	    /// <summary>
	    /// Wave file data section length.
	    /// </summary>
        public int DataLength;

	    /// <summary>
	    /// Wave file bits per sample.
	    /// </summary>
        public short BitsPerSample;
		
		#endregion
		
		#region Global values

	    /// <summary>
	    /// Length of wave file data (global allocation).
	    /// </summary>
        public static int GlobalDataLength;
	    
	    /// <summary>
	    /// Detailed error message with evoked exceptions.
	    /// </summary>
		public static string ErrorDetail;
		
		#endregion
		
		#region Management module

	    /// <summary>
	    /// Reads binary data of wave file.
	    /// </summary>
	    /// <param name="Filename">Full path and file name for wave file in format hard_disk:/folder/folder/etc/filename.wav</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadHeader(string Filename) {
			using(FileStream fs = new FileStream(Filename, FileMode.Open, FileAccess.Read)){
				using (BinaryReader reader = new BinaryReader(fs)) {
					length = (int)fs.Length-8;
					// Offsets 22, 24 and 34 hold channels, sample rate and bits per sample in the
					// 44-byte header.
					fs.Position = 22;
					channels = reader.ReadInt16();
					fs.Position = 24;
					samplerate = reader.ReadInt32();
					fs.Position = 34;
					BitsPerSample = reader.ReadInt16();
					DataLength = (int)fs.Length-44;
				}
			}
		}
		
	    /// <summary>
	    /// Creates wave file from implemented binary data.
	    /// </summary>
	    /// <param name="Filename">Full path and file name for wave file in format hard_disk:/folder/folder/etc/filename.wav</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteHeader(string Filename) {
			FileStream fs = null;
			if(File.Exists(Filename)){
				fs = new FileStream(Filename, FileMode.Create, FileAccess.Write);
			}else{
				fs = new FileStream(Filename, FileMode.Create, FileAccess.Write);
			}
			BinaryWriter bw = new BinaryWriter(fs);			
			fs.Position = 0;
			bw.Write(new char[4]{'R','I','F','F'});
			bw.Write(length);
			bw.Write(new char[8]{'W','A','V','E','f','m','t',' '});
			bw.Write(16);
			bw.Write((short)1);
			bw.Write(channels);
			bw.Write(samplerate);
			// Byte rate is sample rate times block align: 44100 Hz, 16-bit stereo gives 4 and
			// 176400.
			bw.Write(samplerate* ((BitsPerSample* channels)/8));
			bw.Write((short)((BitsPerSample* channels)/8));
			bw.Write(BitsPerSample);
			bw.Write(new char[4] {'d','a','t','a'});
			GlobalDataLength+=DataLength;
			bw.Write(GlobalDataLength);
			bw.Close();
			fs.Close();
		}
		
	    /// <summary>
	    /// Main engine to merge all wave files.
	    /// </summary>
	    /// <param name="files">Stack of wave files to join.</param>
	    /// <param name="outfile">Output file where is saved merged wave file</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Merge(string[] files, string outfile){
			try{
				Engine.ErrorDetail = string.Empty;
				// Reset so the data size written by WriteHeader covers only this merge.
				Engine.GlobalDataLength = 0;
				Engine r = new Engine();
				Engine res = new Engine();
				res.DataLength = 0;
				// 36 is the 44-byte header minus the 8 bytes of "RIFF" and size. Two inputs with
				// 1000 data bytes each give 2036.
				res.length = 36;
				int it = 0;
				foreach(string s in files){
					it++;
					r.ReadHeader(s);
					res.DataLength +=r.DataLength;
					res.length +=r.DataLength;
					Console.WriteLine(StringResources.GetString(0) + it.ToString());
				}
				it = 0;
				// The format comes from the last file read; all inputs are taken to share it.
				res.BitsPerSample = r.BitsPerSample;
				res.channels = r.channels;
				res.samplerate = r.samplerate;
				res.WriteHeader(outfile);
				foreach(string f in files){
					it++;
					byte[] read;
					using(FileStream reader = new FileStream(f,FileMode.Open,FileAccess.Read)){
						// Data is taken to start at byte 44; a file shorter than 44 bytes gives a
						// negative size, and the throw ends the whole merge in the outer catch.
						read = new byte[reader.Length-44];
						reader.Position = 44;
						reader.Read(read, 0, read.Length);
					}
					// Appends after the header written above, in input order.
					using(FileStream writer = new FileStream(outfile,FileMode.Append,FileAccess.Write)){
						using(BinaryWriter bw = new BinaryWriter(writer)){
							bw.Write(read);
						}
					}
					Console.WriteLine(StringResources.GetString(20)+it.ToString());
					try{
						if(File.Exists(f)){
							// Each input file is deleted once its data is appended. A failed
							// delete is recorded in ErrorDetail and the merge goes on.
							File.Delete(f);
						}
					}catch(Exception ex){
						if(string.IsNullOrEmpty(Engine.ErrorDetail)){
							Engine.ErrorDetail = StringResources.GetString(42);
						}else{
							Engine.ErrorDetail += ex.ToString();
						}
					}
				}
			}catch(Exception ex) {
				Console.WriteLine(StringResources.GetString(162));
				Engine.ErrorDetail += ex.Message;
			}
		}
		
		#endregion

	}


}
