/*
 * Reports a progress value for an id; the outcome comes back through a bool callback.
 */
using System;

namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
