/*
 * Enumerates three outcomes, failed, skipped or finished, in declaration order.
 */
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
