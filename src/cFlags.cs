/// <summary>
/// フラグ集: flags addressed by their index (0 to 31).
/// </summary>
public class cFlags
{
	private uint mFlags;

	public cFlags()
	{
		mFlags = 0;
	}

	// 全クリア
	public void Clear()
	{
		mFlags = 0;
	}

	public void Set(int idx)
	{
		mFlags |= (1u << idx);
	}

	public void Off(int idx)
	{
		mFlags &= ~(1u << idx);
	}

	public bool Get(int idx)
	{
		return (mFlags & (1u << idx)) != 0;
	}
}
