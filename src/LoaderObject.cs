/*
 * Fetches content for a requesting object and hands the converted result back to it. The result
 * can come from a text asset inside a bundle, a locally cached asset bundle, or a WWW download.
 * The Get<T> coroutine drives this: it waits for Unity's cache, tries the bundle shortcut for
 * text-like types, then starts WWWFactory.Connect. It polls the request while reporting progress
 * and finally calls the subclass's ExecuteAction to convert the response. WWWFactory picks the URL
 * and request kind from the requester's stream type and bundle settings. ABundleHundler reads
 * bundle attributes from XML and decides, against a saved ABSettingFormat, whether a bundle must
 * be fetched again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;

/// <summary>
/// Subclasses supply ExecuteAction, which turns a finished response or text into T and passes it to
/// the callback. Call setFromInfo before running Get&lt;T&gt;, because every callback there reads
/// info.From.
/// </summary>
public abstract class ILoadStreamingAssets
{
    /// <summary>
    /// Both delegates start as empty lambdas so Get&lt;T&gt; can invoke them without null checks;
    /// setDelegete appends to them.
    /// </summary>
    public  System.Action delegete_loading = ()=>{};
    public  System.Action delegete_finish  = ()=>{};

    #region StructObject
    public ILoadStreamInfo info;
    public static bool develop = true;
    #endregion
    #region UI
    UILabel progress_view_object{
        get { return LocationEntityBase<BackGroundFrame>.getInstance().progress_view_object; }
    }
    /// <summary>
    /// Types in this list skip the loading-state hooks that setDelegete would otherwise add.
    /// </summary>
    static public List<Type>HiddenLoadingList = new List<Type>{
    };
    bool isHiddenLoading(object datatype)
    {
        // The as cast turns an argument that is not a System.Type into null before the lookup.
        if( HiddenLoadingList.Contains( datatype as System.Type ) )return true;
        return false;
    }
    public virtual void setProgress( float v )
    {
        // v is a fraction; for example 0.456 becomes 45 through the int cast, which truncates,
        // before it is placed into the progress format.
        if( progress_view_object != null )
            progress_view_object.text
                = string.Format( LoaderSetting.download_progress_format, (int)(v*100) );
    }
    public virtual void clearProgress()
    {
        if( progress_view_object != null )
            progress_view_object.text = null;
    }
    #endregion

    protected abstract void ExecuteAction<T>( System.Action<T> callback, WWW www ) where T: class;
    protected abstract void ExecuteAction<T>( System.Action<T> callback, string str ) where T: class;

    /// <summary>
    /// Appends calls that set LoadBase's loading state to true when delegete_loading fires and to
    /// false when delegete_finish fires, keyed by datatype. It returns this for chaining.
    /// </summary>
    public virtual ILoadStreamingAssets setDelegete(object datatype)
    {
        if( isHiddenLoading(datatype) )return this;
        delegete_loading += ()=>LoadBase.isLoading(true, datatype);
        delegete_finish  += ()=>LoadBase.isLoading(false, datatype);
        return this;
    }
    public virtual ILoadStreamingAssets setFromInfo( ILoadStreamInfo _info )
    {
        info = _info;
        return this;
    }

    public WWWFactory wwwFactoryCache;
    public WWW wwwResult;

    public IEnumerator Get<T>( WWWFactory wwwfactory ) where T: class
    {
        var _onerror  = new System.Action<string>( (message)=>{
            info.From.OnError( message );
        });
        var _callback = new System.Action<T>( (response)=>{
            info.From.setParams( response );
        });
        var _progress = new System.Action<float>( (p)=>{
            info.From.progress = p;
        });

        // Shared by every successful exit of Get<T>. It tells the requester the load ended, fires
        // the finish hooks, clears the progress text and disposes the WWW if Connect created one.
        var _finalize = new System.Action(()=>{
            Debug.Log("call finalize @{0}", wwwfactory);
            info.From.OnLoad();
            delegete_finish();
            clearProgress();
            if( wwwfactory.wwwResponse != null )
            {
                wwwfactory.wwwResponse.Dispose();
            }
        });

          // キャッシュ初期化中
        var CachingReady = new TryLoop().setMethod( ()=>{
            LoadAssetBundle.setProgress( LoadAssetBundle.progress.Caching );
            return UnityEngine.Caching.ready == false;
        });
        while( CachingReady.Next() )
            yield return true;

        // どうしても与えられたファイルの元にダウンロードしたくない場合
        switch(wwwfactory.streamtype)
        {
            case LoaderSetting.pathType.Prefab:
            case LoaderSetting.pathType.Scene:
            case LoaderSetting.pathType.Xml:
            case LoaderSetting.pathType.Messages:
            case LoaderSetting.pathType.Json:
                // For these text-like types, a file name accepted by isSafeLocation is read as a
                // TextAsset from the bundle mapped to the stream type, and no network request is
                // made.
                if( LoaderSetting_Method.isSafeLocation( wwwfactory.filename ) )
                {
                    var loader = new FactoryAssetFromAssetBundle<TextAsset>();
                    LocationEntityBase<BackGroundFrame>.getInstance().
                        StartCoroutine( 
                        loader.loadAsync( LoaderSetting.bundlename[wwwfactory.streamtype], wwwfactory.filename, true )
                    );
                    
                    var _Try = new TryLoop().setMethod( ()=>{
                        return loader.isLoaded == false;
                    });
                    while( _Try.Next() )yield return true;
                    
                    // When the bundle load yields no asset, ExecuteAction receives null text
                    // rather than an error call.
                    this.ExecuteAction<T>( _callback, !loader.LoadAsyncResult ? null : loader.LoadAsyncResult.text );
                    _finalize();
                    yield break;
                }
                break;
            }


        // Connect runs as its own coroutine on the background frame object, and this coroutine
        // polls the fields it fills in.
        LocationEntityBase<BackGroundFrame>.getInstance().
            StartCoroutine( wwwfactory.Connect() );

        var cacheing = new TryLoop().setMethod( ()=>{
            // Waits until Connect has either created a WWW or finished its local cache request.
            return wwwfactory.wwwResponse == null && wwwfactory.assetBundleCacheRequest.isDone == false;
        });
        while( cacheing.Next() )
            yield return true;
        
        // A bundle found in the local cache goes straight to the callback. The as cast means a T
        // other than AssetBundle receives null.
        if( wwwfactory.assetBundleCacheRequest != null && wwwfactory.assetBundleCacheRequest.assetBundle != null )
        {
            Debug.Log( "@assetBundleCacheRequest is Hit \n{0}", wwwfactory.assetBundleCacheRequest.assetBundle );
            _callback( wwwfactory.assetBundleCacheRequest.assetBundle as T );
            _finalize();
            yield break;
        }


        // Stored in fields so the progress loop and parser<T> read the live request.
        wwwResult = wwwfactory.wwwResponse;
        wwwFactoryCache = wwwfactory;
        delegete_loading();

        var _Loop = new TryLoop().setMethod( ()=>{
            setProgress( wwwResult.progress );
            _progress( wwwResult.progress );
            Debug.Log( "progress:{0}", wwwResult.progress );
            // Polling stops as soon as an error appears or the download completes, whichever comes
            // first.
            return wwwResult.error == null && wwwResult.isDone == false;
        });
        while( _Loop.Next() )yield return true;

        parser<T>( wwwfactory, _callback, _onerror );
        _finalize();
        yield break;
    }
    /// <summary>
    /// Handles three outcomes. A WWW error goes to onerror with the error text and URL. A finished
    /// request goes to ExecuteAction. An unfinished one means the poll loop ended before
    /// completion.
    /// </summary>
    void parser<T>( WWWFactory wwwfactory, System.Action<T> _callback, System.Action<string> _onerror )where T:class
    {
        var postmessage = string.Empty;
        var httpheader = string.Empty;
        if( develop )
            Debug.Log( "@access\n{0}", wwwResult.url );
        if( wwwResult.error != null )
        {
            // httpheader is still empty on this path, so the message begins with the separator.
            _onerror ( string.Format( "{0} ... {1}\n{2}",  httpheader, wwwResult.error, wwwResult.url ) );
        }
        else
        if( wwwResult.isDone )
        {
            try
            {
                if( develop && wwwResult.assetBundle == null )
                    Debug.Log( "@responseBody\n{0}", wwwResult.text );
                this.ExecuteAction<T>( _callback, wwwResult );
            }
            catch( Exception e )
            {
                
                if( wwwfactory.form_collection != null && wwwfactory.form_collection.Count > 0 )
                    postmessage = string.Join( "\n, ", wwwfactory.form_collection.Select(c=>string.Format(" {0}={1}",c.Key,c.Value) ).ToArray() );
                if( wwwResult.responseHeaders.Count > 0 )
                    httpheader = string.Join( "\n, ", wwwResult.responseHeaders.Select(c=>string.Format(" {0}={1}",c.Key,c.Value) ).ToArray() );

                Debug.LogWarning( "error! ...from ExecuteAction this: {0}\ncallback: {1}\ntypeof: {2}",
                                 this, _callback, typeof(T) );
                _onerror ( string.Format( " ... {0}\n post : \n{1}\n response : \n{2}", postmessage, httpheader, e ) );
            }
        }
        else
        {
            // Loop終了
            _onerror ( "TryLoop Maximum!" );
        }
    }

    /// <summary>
    /// Polls an already created WWW, sleeping between checks. It then calls error_cb on an error,
    /// on a callback exception or when polling ends early; otherwise it calls callback. It disposes
    /// the WWW after the chosen branch completes.
    /// </summary>
    public static IEnumerator Get( WWW www, System.Action<WWW>callback, System.Action<WWW>error_cb )
    {
        var loop = new TryLoop().setMethod( ()=>{
            // An empty error string counts as no error here, while parser<T> tests only for null.
            return string.IsNullOrEmpty( www.error ) && www.isDone == false;
        });
        while( loop.Next() )
            yield return new WaitForSeconds( LoaderSetting.load_streaming_sleeptime );

        if( !string.IsNullOrEmpty( www.error ) )
        {
            error_cb( www );
            Debug.LogWarning( "{0} ... {1}\n{2},\n www.bytes.Length:{3},\n www.progress:{4}", null, www.error, www.url, www.bytes.Length, www.progress );
        }
        else
        if( www.isDone )
        {
            try
            {
                Debug.LogWarning( "check assetBundle... \n www.assetBundle: {0},\n www.error: {1},\n www.url: {2},\n www.progress: {3},\n www.isDone: {4}", www.assetBundle, www.error, www.url, www.progress, www.isDone );
                Debug.Log( "execute : {0}\n {1}", www.assetBundle, www.url );
                callback( www );
            }
            catch( Exception e )
            {
                error_cb( www );
                Debug.LogWarning( "error! ...from execute {0}", e );
            }
        }
        else
        {
            error_cb( www );
            Debug.LogWarning( "TryLoop Maximum!" );
        }
        www.Dispose ();
    }
}

/// <summary>
/// Builds the request for one ILoadStreamUser. File name, stream type, version, CRCs and form
/// fields are read from that requester on every access.
/// </summary>
public class WWWFactory
{
    public enum StreamType{
         AssetBundle
        ,file
        ,Api
    };

    public WWW wwwResponse;

    public ILoadStreamUser from;

    public LoadAssetBundle.CreateRequestFromByte assetBundleCacheRequest;
    public WWWFactory( ILoadStreamUser _from )
    {
        from = _from;
    }
    public override string ToString ()
    {
        return string.Format ("WWWFactory: {0} ,{1} ,{2} ,{3} ,{4} ,", filename, streamtype, getUrl(streamtype, filename), from, wwwResponse );
    }
    public string filename{ get {return from.path; }}
    public LoaderSetting.pathType streamtype{ get { return from.getStreamType(); }}
    /// <summary>
    /// Without bundle info on the requester, this value, CRC and Version all read as 0.
    /// </summary>
    public  uint ContainsCRC{ get{ return from.assetbundle == null? 0: from.assetbundle.contents_crc; }}
    public  uint     CRC{ get{ return from.assetbundle == null? 0: from.assetbundle.crc; }}
    public    int Version{ get{ return from.assetbundle == null? 0: from.assetbundle.version; }}


    public Dictionary<string,object> form_collection{ get { return from.getPostMessage(); } }

    /// <summary>
    /// Creates nothing if a WWW or cache request already exists, so a repeated call does not
    /// restart loading. For asset bundles without forcedDL it first tries the local cache, and a
    /// hit leaves wwwResponse null, which Get&lt;T&gt; takes as the cache path. Otherwise it
    /// downloads through LoadFromCacheOrDownload, keyed by Version and CRC.
    /// </summary>
    public IEnumerator Connect()
    {
        Debug.Log ("Connect : {0} ({1})", getUrl(streamtype, filename), streamtype);
        if( wwwResponse == null && assetBundleCacheRequest == null )
        {
            switch(streamtype)
            {
            case LoaderSetting.pathType.AssetBundle:
            case LoaderSetting.pathType.AssetBundleFromWWW:
                if( from.assetbundle.forcedDL == false )
                {
                    assetBundleCacheRequest = LoadAssetBundle.LoadFromLocalCache( this, null );
                    var loop = new TryLoop().setMethod( ()=>{
                        return assetBundleCacheRequest.isDone == false;
                    });
                    while( loop.Next() )
                        yield return true;
                }else
                    assetBundleCacheRequest = new LoadAssetBundle.CreateRequestFromByte();

                if( assetBundleCacheRequest.assetBundle != null )
                {
                    Debug.Log( "call from WWWFactory.Connect.AssetBundle / {0}/ {1}", streamtype, filename );
                    wwwResponse = null;
                    yield break;
                }
                wwwResponse = WWW.LoadFromCacheOrDownload (getUrl(streamtype, filename), Version, CRC);
                break;
            case LoaderSetting.pathType.www:
                // API requests post the requester's fields as a form, built by getForm.
                wwwResponse = new WWW (getUrl(streamtype, filename), getForm());
                break;
            default :
                wwwResponse = new WWW (getUrl(streamtype, filename));
                break;
            }
        }
    }

    public WWWForm getForm()
    {
        var m = new WWWForm();
        // Fields with null values are left out, and the rest are sent as their ToString text.
        if( form_collection != null )
        foreach( var c in form_collection )
        {
            if( c.Value != null )
                m.AddField( c.Key, c.Value.ToString() );
        }
        return m;
    }

    /// <summary>
    /// Stream types without a case here, such as Xml, Json or Prefab, fall back to the plain file
    /// URL.
    /// </summary>
    string getUrl( LoaderSetting.pathType t, string name )
    {
        switch(t)
        {
        case LoaderSetting.pathType.AssetBundleList   : return LoaderSetting_Method.getUrl_OfBundleList( name );
        case LoaderSetting.pathType.AssetBundleFromWWW: return LoaderSetting_Method.getUrl_OfAssetBundleFromWWW( name );
        case LoaderSetting.pathType.AssetBundle       : return LoaderSetting_Method.getUrl_OfAssetBundle( name );
        case LoaderSetting.pathType.www : return LoaderSetting_Method.getUrl_OfApi( name );
        }
        return  LoaderSetting_Method.getUrl_OfFile( name );
    }

}

public class ABSettingSaveJsonData : SaveJsonData
{

}
/// <summary>
/// Holds a bundle's name, version and both CRCs, copied by Set, so isToLoad can compare them with
/// the current entry.
/// </summary>
public class ABSettingFormat
{
    public string name;
    public int    version;
    public uint   crc;
    public uint   contents_crc;

    public ABSettingFormat Set( ABundleHundler s )
    {
        name  = s.name;
        version = s.version;
        crc = s.crc;
        contents_crc = s.contents_crc;
        return this;
    }
}

[System.Serializable ]
public class ABundleHundler
{
    /// <summary>
    /// Member names serve as XML attribute names. Names ending in "__" are made platform-specific
    /// by getAttributeKey.
    /// </summary>
    enum ASSETBUNDLE_DL_ATTRIBUTES
    {
        value,
        version,
        CRC__,
        CONTENTS_CRC__,
        dontUnload,
        Preload,
    };
    public System.Action<ABundleHundler> postAction{ get; private set; }
    public UnityEngine.AssetBundle assetbundle{ get; set; }
    public ABundleHundler()
    {
    }
    [SerializeField]
    string Key, _contents_crc;
    public bool isLoadEntry, isError, forcedDL, dontUnload;
    public System.Type loader;
    public string name;
    public int    version;
    public uint   crc;
    public uint   contents_crc;

    public ABundleHundler Set( System.Type tp, System.Xml.XmlElement p, System.Action<ABundleHundler> action )
    {
        postAction = action;
        loader = tp;

        name = GetAttribute( p, getAttributeKey( ASSETBUNDLE_DL_ATTRIBUTES.value ) );
        // A missing or empty attribute comes back as null and defaults to "0" or "false". A
        // non-numeric value makes Parse throw.
        version = int.Parse( GetAttribute( p, getAttributeKey( ASSETBUNDLE_DL_ATTRIBUTES.version ) )?? "0" );
        crc = uint.Parse(  GetAttribute( p, getAttributeKey( ASSETBUNDLE_DL_ATTRIBUTES.CRC__ ) )?? "0" );
        contents_crc = uint.Parse(  GetAttribute( p, getAttributeKey( ASSETBUNDLE_DL_ATTRIBUTES.CONTENTS_CRC__ ) )?? "0" );
		// A bundle whose name ends in "Preload" is kept loaded even when the dontUnload attribute
		// is false or absent.
		dontUnload = bool.Parse(   GetAttribute( p, getAttributeKey( ASSETBUNDLE_DL_ATTRIBUTES.dontUnload ) )?? "false" )
                || name.EndsWith( getAttributeKey( ASSETBUNDLE_DL_ATTRIBUTES.Preload ) );
        Key = name;
        // For example, crc 12 and contents_crc 34 give "12 / 34".
        _contents_crc = string.Format( "{0} / {1}", crc, contents_crc );
        return this;
    }

    /// <summary>
    /// Compares only against a saved entry with the same name; any other name returns false. A
    /// matching entry needs loading when it is marked dontUnload, when its version or either CRC
    /// differs, or when no cached file exists at its WWW path.
    /// </summary>
    public bool isToLoad( ABSettingFormat save )
    {
        if( name == save.name )
        {
            var p = LoaderSetting_Method.getApiPath( this.name, LoaderSetting.pathType.AssetBundleFromWWW );
            var path = AssetBundleCacheIO.cacheFilePath( p );
            var isFile = File.Exists( path );
            return dontUnload || save.version != version || save.crc != crc || save.contents_crc != contents_crc || isFile == false;
        }
        return false;
    }
    /// <summary>
    /// For example, CRC__ becomes "CRC_" followed by the platform name, so each platform reads its
    /// own attribute, while value and version stay as they are.
    /// </summary>
    string getAttributeKey( ASSETBUNDLE_DL_ATTRIBUTES key )
            { return key.ToString().EndsWith( "__" )? key.ToString().Replace("__", "_") + LoaderSetting_Method.getPlatformName(): key.ToString(); }
    /// <summary>
    /// XmlElement.GetAttribute returns an empty string for an absent attribute. Mapping empty to
    /// null lets the ?? defaults in Set take effect.
    /// </summary>
    string GetAttribute( System.Xml.XmlElement p, string keyword )
    {
        var r = p.GetAttribute( keyword );
        return r == null || r == string.Empty? null: r;
    }
}
