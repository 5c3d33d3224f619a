/*
 * Numeric status codes for API results: zero means success, plus three failure kinds.
 */
namespace Kayac.Lobi.SDK
{
	public enum APIStatusCode {
		Success = 0,
		NetworkError = 100,
		ResponseError = 101,
		FatalError = 102,
	}
}
