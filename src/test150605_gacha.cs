/*
 * A MonoBehaviour that plays a gacha result demo with made-up data when the scene starts. Start
 * hides the demo object and builds a cGachaResultInfo, using either one prize from m_itemId and
 * m_omakeId or several prizes from m_items, depending on m_renzokuGacha. It then registers the end
 * and skip callbacks, hands over the data, starts the demo and shows the object again. The
 * callbacks set flags that Update checks, and once the demo has ended Update logs an error-level
 * line every frame.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("obrerix/test/test150605_gacha")]
/**
 */
public class
test150605_gacha : MonoBehaviour
{
	//----------------------------------------
	/**
	 */
	[System.Serializable]
	public class cItem1
	{
		public string ItemId { get{ return this.m_itemId; } }
		public string OmakeId { get{ return this.m_omakeId; } }

		/// <summary>
		/// Returns m_debugRarity, which no code in this class assigns.
		/// </summary>
		public int Rarity { get{ return this.m_debugRarity; } }

		[SerializeField] private int m_debugRarity;
		[SerializeField]
		private string m_itemId = "B00701";
		[SerializeField]
		private string m_omakeId = "B01901";
	}

	[SerializeField] private cGachaDemoBase m_demo;

	[SerializeField] private int m_debugRarity;

	[SerializeField]
	private bool m_renzokuGacha = false;

	[SerializeField]
	private string m_itemId = "B00701";
	[SerializeField]
	private string m_omakeId = "B01901";

	[SerializeField] private cItem1[]	m_items;

	[SerializeField] private bool m_end_demo;
	[SerializeField] private bool m_skipped;

	/**
	 * アイテムひとつだけのダミー戦利品情報
	 */
	private cGachaResultInfo CreateDummyItem()
	{
		{
			GachaMain.GachaResult gachaResult = new GachaMain.GachaResult();
			gachaResult.gachaResult = new GachaMain.ResultPrize[]
			{
				new GachaMain.ResultPrize()
				{
					itemId=m_itemId,
					itemType=EvviNix.Game.Const.eItemType.PART,
					toPresent=false,
					newFlag=true,
				},
			};
			// A blank or whitespace-only bonus id leaves extraResult null instead of adding an
			// entry.
			if( cStringUtl.IsNullOrWhiteSpace( m_omakeId ) )
			{
				gachaResult.extraResult = null;
			}
			else
			{
				gachaResult.extraResult = new GachaMain.ExtraPrize[]
				{
					new GachaMain.ExtraPrize()
					{
						itemId=m_omakeId,
						itemType=EvviNix.Game.Const.eItemType.PART,
						count=1,
					},
				};
			}
			cGachaResultInfo make = new cGachaResultInfo( gachaResult, "1", 2, 5 );
			return make;
		}
	}

	/**
	 * 多数くじを引いた時のダミー情報を作成.
	 */
	private cGachaResultInfo CreateDummyItems()
	{
		{
		int	num = m_items.Length;
		// An empty m_items array gives null, and Start still passes that null to SetData.
		if( 0 >= num )
		{
			return null;
		}
		GachaMain.GachaResult gachaResult = new GachaMain.GachaResult();
		GachaMain.ResultPrize[]	resultPrize = new GachaMain.ResultPrize[ num ];
		for( int i = 0 ; i < num ; i++ )
		{
			cItem1	item = m_items[ i ];
			resultPrize[ i ] =	new GachaMain.ResultPrize()
			{
				itemId=item.ItemId,
				itemType=EvviNix.Game.Const.eItemType.PART,
				toPresent=false,
				newFlag=true,
			};
		}
		gachaResult.gachaResult = resultPrize;

		//おまけの方.
		GachaMain.ExtraPrize[] extraResult = new GachaMain.ExtraPrize[ num ];
		// The extra array has one slot per item. Items with a blank bonus id leave their slot null
		// instead of shrinking the array, so the indexes stay aligned with resultPrize.
		for( int i = 0 ; i < num ; i++ )
		{
			cItem1	item = m_items[ i ];
			string	omake_id = item.OmakeId;
			if( cStringUtl.IsNullOrWhiteSpace( omake_id ) )
			{
				continue;
			}
			extraResult[ i ] = new GachaMain.ExtraPrize()
			{
				itemId=omake_id,
				itemType=EvviNix.Game.Const.eItemType.PART,
				count=1,
			};
		}
		gachaResult.extraResult = extraResult;

		cGachaResultInfo make = new cGachaResultInfo( gachaResult, "1", 1, 5 );
		return make;
		}
	}

	/**
	 */
	public void cbEndDemo()
	{
		// Registered with SetCallback in Start; it only sets the flag that Update checks.
		this.m_end_demo = true;
	}
	/**
	 */
	public void cbSkipDemo()
	{
		// Skipping also counts as an end, so Update reacts the same way; m_skipped records that
		// the demo was skipped.
		this.m_end_demo = true;
		this.m_skipped = true;
	}

	/**
	 * 起動完了日時.
	 */
	void Start()
	{
		// Without an assigned demo, Start returns before any setup.
		if( this.m_demo == null ){ return; }
		// The object stays inactive while the data and callbacks are set, and is activated only
		// after StartDemo.
		this.m_demo.gameObject.SetActive( false );

		cGachaResultInfo	gachaResult = null;
		if( this.m_renzokuGacha != true )
		{
			gachaResult = this.CreateDummyItem();
		}
		else
		{
			gachaResult = this.CreateDummyItems();
		}

		this.m_demo.SetCallback( this.cbEndDemo );
		this.m_demo.SetCallback3( this.cbSkipDemo );
		this.m_demo.SetData( gachaResult );

		// The flags are cleared before StartDemo, so a true value left in a serialized field does
		// not count as an ended demo.
		this.m_end_demo = false;
		this.m_skipped = false;
		this.m_demo.StartDemo();

		this.m_demo.gameObject.SetActive( true );
	}

	/**
	 * 毎回更新.
	 */
	void Update ()
	{
		// Does nothing until a callback sets m_end_demo, and after that it logs on every frame.
		if( this.m_end_demo != true ){ return; }

		Debug.LogError( "-------------------------------- end." );
	}
}
