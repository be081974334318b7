namespace Tizen.Tv.App.FirstScreen.Common {
	/// <summary>
	/// Defines a delegate function for a job
	/// </summary>
	/// <param name="obj">A job data</param>
	public delegate void DelegateJob(object obj);
} // Common
