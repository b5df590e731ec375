namespace WaveFileJoiner {
	/// <summary>
	/// Holds the messages that the engine prints and reports.
	/// </summary>
	public static class StringResources {

		/// <summary>
		/// Returns the message with the given number.
		/// </summary>
		/// <param name="id">Number of the message, as the engine passes it.</param>
		public static string GetString(int id) {
			switch(id){
				case 0: return "Read header of file ";
				case 20: return "Joined file ";
				case 42: return "A joined source file could not be deleted.";
				case 162: return "Joining the wave files failed.";
				// Unknown numbers give an empty string, so they print as nothing rather than
				// failing.
				default: return string.Empty;
			}
		}

	}
}
