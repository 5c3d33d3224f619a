/*
 * Binds a serialized UISprite to the atlas that cAtlasManager returns for a serialized enum value,
 * and cAtlasUtl.InitAtlas calls SetAtlas on each entry of an array.
 */
using UnityEngine;

/// <summary>
/// AtlasManager内にあるAtlasの情報を起動時に取得し、
/// Spriteに対して適切なAtlasのセットを行うクラス
/// </summary>
[System.Serializable]
public class cAtlasInfo
{
	//!< Spiteコンポーネント
	[SerializeField] private UISprite	m_sprite = null;
	//!<	アトラスの種類
	[SerializeField] private cAtlasManager.eAtlasType	m_atlas = default(cAtlasManager.eAtlasType);

	#region 公開メソッド
	/// <summary>
	/// Spriteを返す
	/// </summary>
	public UISprite Sprite
	{
		get{ return m_sprite; }
	}

	/// <summary>
	/// Atlasの種類を返す
	/// </summary>
	public cAtlasManager.eAtlasType Atlas
	{
		get{ return m_atlas; }
	}

	/// <summary>
	/// コンポーネントにAtlasを登録する
	/// </summary>
	public void SetAtlas()
	{
		// スプライト未設定
		if( m_sprite == null ) { return; }
		// enum値外のチェック(マイナス値対策)
		if( m_atlas < 0 || cAtlasManager.eAtlasType.Max <= m_atlas ) { return; }
		
		// 登録
		cAtlasManager atlasManager = cAtlasManager.GetManager();
		UIAtlas atlas = atlasManager.GetAtlas( m_atlas );
			
		// 未取得
		if( atlas == null )
		{
			Debug.LogError( "no atlas. atlas:{0}", m_atlas.ToString() );
		}
		
		// This runs even when the lookup failed, so a missing atlas replaces the sprite's old
		// atlas with null.
		m_sprite.atlas = atlas;
	}
	#endregion
}
