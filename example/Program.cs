using System;
using System.Linq;

namespace WaveFileJoiner {
	/// <summary>
	/// Joins the wave files named on the command line; the last name is the output.
	/// </summary>
	public static class Program {

		/// <summary>
		/// Calls the engine once with all names but the last as sources.
		/// </summary>
		/// <param name="args">Source wave files, then the output file.</param>
		public static void Main(string[] args) {
			if(args.Length < 2){
				Console.WriteLine("usage: dotnet run --project example -- one.wav two.wav joined.wav");
				return;
			}
			// Take leaves the last name out of the sources; the length check above guarantees at
			// least one source.
			new Engine().Merge(args.Take(args.Length - 1).ToArray(), args[args.Length - 1]);
			// ErrorDetail is static, so it is read from the class after the call.
			if(!string.IsNullOrEmpty(Engine.ErrorDetail)){
				Console.WriteLine(Engine.ErrorDetail);
			}
		}

	}
}
