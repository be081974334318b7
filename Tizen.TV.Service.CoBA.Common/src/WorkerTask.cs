namespace Tizen.TV.Service.CoBA.Common
{
	/// @brief A type of task for WorkerQueue.
	/// @param[in] obj User data given when calling WorkerQueue.Request
	/// @return Result of the task.
	public delegate object WorkerTask(object obj);
}
