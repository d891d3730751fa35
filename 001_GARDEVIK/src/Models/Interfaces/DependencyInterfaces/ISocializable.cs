namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
	/// <summary>
	/// Platform service opening a social profile in its native app, falling back to the browser
	/// when the app is missing.
	/// </summary>
	public interface ISocializable
	{
		/// <summary>
		/// Opens selected profile on Facebook. If it has been not installed on device, should open browser.
		/// </summary>
		/// <param name="profile">Profile.</param>
		void OpenFacebook(string profile);

		/// <summary>
		/// Opens selected profile on Twitter. If it has been not installed on device, should open browser.
		/// </summary>
		/// <param name="profile">Profile.</param>
		void OpenTwitter(string profile);

		/// <summary>
		/// Opens selected profile on Instagram. If it has been not installed on device, should open browser.
		/// </summary>
		/// <param name="profile">Profile.</param>
		void OpenInstagram(string profile);

		/// <summary>
		/// Opens selected profile on TripAdvisor. If it has been not installed on device, should open browser.
		/// </summary>
		/// <param name="profile">Profile.</param>
		void OpenTripAdvisor(string profile);
	}
}
