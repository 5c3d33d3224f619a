/*
 * Loads a help XML file from an asset bundle and turns it into help-window content. LoadXml
 * fetches the TextAsset, parses it, passes the root element's direct children to the subclass's
 * ElementProcessing, and then unloads the asset. cHelpWindowData builds one cHelpElement per
 * "dict" child from alternating key/value nodes. cHelpWindowDataList reads node pairs into a
 * cHelpIndex title and a string array. Results go into public fields that LoadXml never resets, so
 * repeated loads add to them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public abstract class cHelpWindowDataBase
{
	protected static readonly string SUB_DIR = "Data/Xml/Help/";

	public void LoadXml( string path )
	{
		// The log shows SUB_DIR plus path, but the load below uses the "Data" sub directory with
		// path unchanged.
		Debug.Log( SUB_DIR + path );
	
		var asset = new FactoryAssetFromAssetBundle<TextAsset>();

		string subDir = "Data";


		TextAsset ta = asset.load( subDir, path );

		string textAsset = string.Empty;
		// A missing asset leaves the text empty, so nothing is parsed, DocumentElement stays null
		// and no elements are produced.
		if ( ta != null )
		{
			textAsset = ta.text;	
		}

		XmlDocument Doc = new XmlDocument();
		Doc.XmlResolver = null;
		if( !string.IsNullOrEmpty( textAsset ) )
		{
			try
			{
				Doc.LoadXml( textAsset );
			}
			catch( XmlException e )
			{
				Debug.LogError( e.ToString() );
				// Returning here skips both ElementProcessing and the UnloadAsset step below.
				return; // 何もしない
			}
		}

		XmlElement El = Doc.DocumentElement;
		
		if ( El != null )
		{
			// Only the root's direct children are handed over; each subclass decides which of them
			// matter.
			ElementProcessing( El.ChildNodes );
		}


		if ( ta != null )
		{
			// The XML text has been fully consumed by now, so the TextAsset can be released.
			Resources.UnloadAsset( ta );
		}
		ta = null;
	}


	protected abstract void ElementProcessing( XmlNodeList nodeList );
}

public class cHelpWindowData : cHelpWindowDataBase
{
	/// <summary>
	/// Filled by ElementProcessing and never cleared by LoadXml, so a second load appends to the
	/// first.
	/// </summary>
	public List<cHelpElement> mListElement = new List<cHelpElement>(); 
	
	protected override void ElementProcessing(XmlNodeList nodeList)
	{
		for ( int i = 0; i < nodeList.Count; i ++ )
		{
			XmlNode node = nodeList[i];
			
			if ( node.Name == "dict" )
			{
				// CreateHelpElement always returns a new object, so each "dict" adds exactly one
				// element.
				cHelpElement element = CreateHelpElement( node.ChildNodes );
				if ( element != null )
				{
					mListElement.Add( element );
				}
			}
		}
	}
	
	/// <summary>
	/// Children are read as pairs: a "key" node at an even index and its value node right after it.
	/// When one dict holds several type keys, the last one wins; "title" followed by "message" ends
	/// as Message with the message text.
	/// </summary>
	private cHelpElement CreateHelpElement( XmlNodeList nodeList )
	{
		cHelpElement element = new cHelpElement();

		// ベタ書きで解析
		for ( int i = 0; i < nodeList.Count; i += 2 )
		{
			XmlNode keyNode = nodeList[i + 0];
			XmlNode valNode = nodeList[i + 1];

			string keyName = keyNode.Name;
			if ( keyName == "key" )
			{
				string value = keyNode.InnerText;

				switch ( value )
				{ // 辞書的に処理分け

				case "title":
					element.mType = cHelpElement.eElementType.Title;
					element.mValue = valNode.InnerText;
					break;

				case "message":
					element.mType = cHelpElement.eElementType.Message;
					element.mValue = valNode.InnerText;
					break;

				case "image":
					element.mType = cHelpElement.eElementType.Image;
					// Image names are made relative to the help folder, e.g. "a.png" becomes
					// "Data/Xml/Help/Img/a.png".
					element.mValue = SUB_DIR + "Img/" + valNode.InnerText;
					break;

				case "group":
					element.mType = cHelpElement.eElementType.Group;
					element.mValue = valNode.InnerText;
					break;

				case "align":
					// Only exact "center" or "right" select those alignments; any other text gives
					// Left.
					element.mAlign 
					= ( valNode.InnerText == "center" ) 
							? cHelpElement.eAlignType.Center
							: ( valNode.InnerText == "right" ) 
								? cHelpElement.eAlignType.Right
								: cHelpElement.eAlignType.Left;
					break;

				case "char":
					element.mChara = valNode.InnerText;
					break;

				case "reverse":
					// Only the exact lowercase text "true" sets the flag; "True" or "1" give
					// false.
					element.mReverse = ( valNode.InnerText == "true" ) ? true : false;
					break;

				default:
					break;
				}
			}
		}
	
		return element;

	}
}

public class cHelpWindowDataList : cHelpWindowDataBase
{
	public cHelpIndex mHelpIndex = new cHelpIndex();
	
	protected override void ElementProcessing(XmlNodeList nodeList)
	{
		// タイトル解析
		for ( int i = 0; i < nodeList.Count; i += 2 )
		{
			var keyNode = nodeList[ i + 0 ];
			var valNode = nodeList[ i + 1 ];

			// Matches on the node's element name, not its text: the title node's text becomes the
			// title and the next node's children become the index entries. A later title pair
			// overwrites both.
			if ( keyNode.Name == "title" )
			{
				mHelpIndex.mTitle = keyNode.InnerText;
				mHelpIndex.mIndexs = CreateHelpIndexs( valNode.ChildNodes );
			}
		}
	}
	
	// artstringarrayの解析
	private string[] CreateHelpIndexs( XmlNodeList nodeList )
	{
		List<string> list = new List<string>();

		for ( int j = 0; j < nodeList.Count; j ++ )
		{
			var node = nodeList[ j ];
			// Entries keep document order and use each child's full inner text.
			list.Add( node.InnerText );
		}

		return list.ToArray();
	}


}
