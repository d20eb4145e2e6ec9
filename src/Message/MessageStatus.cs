/*
 * Three message delivery states: Waiting, Sent and TargetNotFound.
 */
namespace Brarovan.Message {
	public enum MessageStatus {
		Waiting,
		Sent,
		TargetNotFound
	}
}
