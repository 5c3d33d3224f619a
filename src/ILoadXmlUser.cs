/*
 * Base for components that load an XmlDocument through LoadXmlStream, under the name that
 * getfilename maps. Load adds XmlDocument to the hidden-loading list and starts the shared load.
 * setParams stores the document and runs onloaded, while OnError records the error and runs
 * onmissing without logging.
 */
using System.Xml;
using System;

public abstract class ILoadXmlUser : ILoadStreamUser
{
	protected abstract string getfilename(string name);

	public XmlDocument data;
	/// <summary>
	/// Both actions start as no-ops, so Load works without setAction.
	/// </summary>
	Action onloaded = ()=>{};
	Action onmissing = ()=>{};

	private void setHiddenLoadingList(){
		if(!ILoadStreamingAssets.HiddenLoadingList.Contains(typeof(XmlDocument))){
			ILoadStreamingAssets.HiddenLoadingList.Add(typeof(XmlDocument));
		}
	}

	protected override bool isLoadingDialogView(){
		return false;
	}

	public override void setParams<T>(T val){
		this.data = val as XmlDocument;
		onloaded.Invoke();
		base.setParams<T>(val);
	}

	public override void Load()
	{
		throw new System.NotSupportedException();
	}

	public ILoadXmlUser Load(string name){
		setHiddenLoadingList();
		this.Load<XmlDocument, LoadXmlStream>(string.Format(getfilename(name)));
		return this;
	}

	public override void OnError(object message){
		this.error = message;
		onmissing.Invoke();
	}

	/// <summary>
	/// Returns this so it can be chained with Load.
	/// </summary>
	public ILoadXmlUser setAction(Action _onloaded, Action _onmissing){
		onloaded = _onloaded;
		onmissing = _onmissing;
		return this;
	}
}
