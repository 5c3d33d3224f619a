/// <summary>
/// 処理を1つ持つキュー要素
/// </summary>
public class QueEntity_Default : IQueEntity {
	private System.Action action;

	public QueEntity_Default(System.Action e){
		action = e;
	}

	public void Execute(){
		// A null action makes Execute do nothing.
		if(action != null){
			action();
		}
	}
}
