/*
 * Abstract base for camera commands that sit in a linked chain and each pass a chained follow
 * position, follow rotation, look-at point and field of view through the calcGoal methods, which
 * return the incoming value unchanged unless overridden. Each command keeps a bit set of
 * deactivated targets; markAndSweepDeactivatedCommand walks the chain from its tail and removes a
 * command once every target it computes is overlaid by a command after it. Parameters arrive as
 * split strings and are checked against a per-command format string, one character per parameter,
 * before the subclass runs its own check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;



// --------------------------------------------------
// Command Class Definition

public abstract class CameraCommandBase 
{

    // ----------------------------------------

    // 消去マーク 含む全MASK
    protected static readonly int MARK_REMOVABLE = 0x01;
    protected static readonly int MARK_FOLLOWPOS = 0x02;
    protected static readonly int MARK_FOLLOWROT = 0x04;
    protected static readonly int MARK_LOOKAT    = 0x08;
    protected static readonly int MARK_FOV       = 0x10;
    /// <summary>
    /// CALC_MASK is 0x1E, covering the four computed targets; SWEEP_MASK is 0x1F, adding the
    /// removable bit.
    /// </summary>
    protected static readonly int CALC_MASK   = (MARK_FOLLOWPOS | MARK_FOLLOWROT | MARK_LOOKAT | MARK_FOV);
    protected static readonly int SWEEP_MASK  = (MARK_REMOVABLE | CALC_MASK);

    /// <summary>
    /// Order of targets the sweep checks; the sweep's is_flagged array is indexed the same way.
    /// </summary>
    private static readonly int[] CHECK_MARKS = {MARK_FOLLOWPOS, MARK_FOLLOWROT, MARK_LOOKAT, MARK_FOV};
    private readonly eCameraCommand commandTag;
    /// <summary>
    /// A set bit means that target no longer needs this command; the command is removed when all
    /// SWEEP_MASK bits are set.
    /// </summary>
    protected int sweepStatus = 0;

    
    // ----------------------------------------
    
    // パース用 定数

    private static char[] seps = { '(', ')', ',' };



    // ----------------------------------------
    // Abstract Method

    // 計算対象のGlobal Status
    public abstract int getCalcMarks();

    // どの計算対象(複数)を、すべて、オーバーライドしきっているか
    public abstract bool isCompletedOverlayOf(int _mark_flag);

    // パラメータ書式バリデート取得（ｓｔｉｎｇ.Ｓｐｌｉｔ()書式）
    protected abstract string getParameterValidationFormat();

    // パースパラメータの書式特化バリデートを行う
    protected abstract bool validFormatParamsProc(string[] _param_list, CameraController _context);

    // 無効構文の場合の追加メッセージ(有効ならnull)
    protected abstract string getInvalidFormatParamMessage(string _param, int _invalid_param_idx);

    // ----------------------------------------
    // Inst / Dest

    protected CameraCommandBase(eCameraCommand e_command)
    {
        this.commandTag = e_command;
        // Targets the command does not compute start as deactivated. With getCalcMarks returning
        // MARK_FOV (0x10): (0x10 & 0x1E) ^ 0x1E = 0x0E, then | 0x01 gives 0x0F, so only the FOV
        // bit is left to clear before removal.
        sweepStatus = (getCalcMarks() & CALC_MASK) ^ CALC_MASK | MARK_REMOVABLE;
    }

    public void markDeactiveOf(int _mark_flag)
    {
        // Bits only accumulate; outside SWEEP_MASK they are dropped.
        sweepStatus |= (_mark_flag & SWEEP_MASK);
    }

    public eCameraCommand getTag() 
    {
        return commandTag;
    }



    // ----------------------------------------
    // API

    public virtual void preUpdate(CameraController _context) {}
    public virtual Vector3    calcGoalFollowPos(CameraController _context, Vector3    _chain_pos) {return _chain_pos;}
    public virtual Quaternion calcGoalFollowRot(CameraController _context, Quaternion _chain_rot) {return _chain_rot;}
    public virtual Vector3    calcGoalLookat   (CameraController _context, Vector3    _chain_look){return _chain_look;}
    public virtual float      calcGoalFov      (CameraController _context, float      _chain_fov) {return _chain_fov;}
    
    public bool doValidateParamsFormat(string[] _param_list, CameraController _context)
    {
        // The generic format check runs first and short-circuits, so validFormatParamsProc only
        // sees lists that passed it.
        return   validateParamsFormat(this, _param_list)
              && validFormatParamsProc(_param_list, _context);
    }



    // ----------------------------------------
    // Static Utilities
    
    public static void markAndSweepDeactivatedCommand(LinkedList<CameraCommandBase> _command_chain)
    {
        // One flag per target in CHECK_MARKS, set once a later command fully overlays that target;
        // it stays set for the rest of the walk.
        bool [] is_flagged = new bool[CHECK_MARKS.Length];
        LinkedListNode<CameraCommandBase> execution_upper_iter;
        for(LinkedListNode<CameraCommandBase> execution_iter = _command_chain.Last;
            null != execution_iter;
            execution_iter = execution_upper_iter)
        {
            var command = execution_iter.Value;
            for(int idx=0, len=CHECK_MARKS.Length; idx<len; ++idx) 
            {
                if(false == is_flagged[idx])
                {
                    // The command that completes the overlay is not marked itself; only commands
                    // before it in the chain are.
                    is_flagged[idx] = command.isCompletedOverlayOf(CHECK_MARKS[idx]);
                }
                else 
                {
                    command.markDeactiveOf(CHECK_MARKS[idx]);
                }
            }
            // Previous is read before Remove, because a removed node no longer links to its
            // neighbours.
            execution_upper_iter = execution_iter.Previous;
            // Example: an FOV-only command starts at 0x0F; after a later command overlays FOV,
            // markDeactiveOf(0x10) makes it 0x1F and it is removed.
            if((command.sweepStatus & SWEEP_MASK) == SWEEP_MASK) 
            {
                _command_chain.Remove(execution_iter);
            }
        }
    }
    

    public static bool validateParamsFormat(CameraCommandBase _command, string[] _param_list)
    {
        var validation_string = _command.getParameterValidationFormat();
        // A null format means the command takes no parameters; any that are given only raise a
        // warning.
        if(null == validation_string)
        {
            if(null != _param_list) {
                Debug.LogWarning( string.Format("このコマンドにパラメータは必要ありません(続行します)  [command]{0}", _command.getTag()) );
            }
            return true;
        }

        // Extra parameters only raise a warning and are never examined.
        if((null != _param_list) && validation_string.Length < _param_list.Length)
        {
            Debug.LogWarning( string.Format("コマンドパラメータが多すぎます(続行します)  [command]{0}", _command.getTag()) );
        }

        for(int idx=0; idx<validation_string.Length; ++idx)
        {
            var is_validate = false;
            // A missing parameter becomes null, which fails every type except '*'.
            var param_string = (null==_param_list || _param_list.Length <= idx) ? null : _param_list[idx];
            // An unlisted format character leaves is_validate false, so the parameter fails.
            switch(validation_string[idx])
            {
                case 'I' :
                    int tmp_i32;
                    is_validate = (null != param_string) && int.TryParse(param_string, out tmp_i32);
                    break;
                case 'F' :
                    float tmp_f;
                    // Invariant culture, so '.' is the decimal point and ',' a thousands
                    // separator.
                    is_validate = (null != param_string) && float.TryParse(param_string, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmp_f);
                    break;
                case 'S' :
                    is_validate = (null != param_string);
                    break;
                case 'T' :
                    is_validate = (null != param_string) && tryParseTParam(param_string);
                    break;
                case 'M' :
                    is_validate = (null != param_string) && tryParseMParam(param_string);
                    break;
                case '*' :
                    // any でおｋ
                    is_validate = true;
                    break;
            }
            if(false == is_validate)
            {
                Debug.LogError( string.Format("フォーマットに適合しない型のコマンドパラメータが見つかりました!!  [command]{0} param({1}) \"{2}\"", _command.getTag(), idx, param_string??"- Parameter is Nothing -") );
                // The subclass may add detail text; null means none.
                var detail_message = _command.getInvalidFormatParamMessage(param_string, idx);
                if(null != detail_message) {
                    Debug.LogError( "詳細" + detail_message);
                }
                return false;
            }
        }

        return true;
    }
    
    public static bool tryParseTParam(string _param)
    {
        // An integer followed by "F" is accepted; "1.5F" is rejected here without trying it as a
        // float.
        if(_param.Length >= 2 && _param.EndsWith("F"))
        {
            int dummy;
            return int.TryParse(_param.Substring(0, _param.Length-1), out dummy);
        }
        
        float ftmp;
        return float.TryParse(_param, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ftmp);
    }

    public static float parseTParam(string _param)
    {
        if(_param.Length >= 2 && _param.EndsWith("F"))
        {
            // The integer before "F" is divided by 60, so "30F" gives 0.5; other strings parse as
            // plain floats.
            return int.Parse(_param.Substring(0, _param.Length-1))/60.0f; 
        }
        
        return float.Parse(_param, CultureInfo.InvariantCulture);
    }

    public static bool tryParseMParam(string _param)
    {
        int index;
        // The name before '(' must be non-empty and ')' must be the last character; the contents
        // between them are not checked here.
        return   (index = _param.IndexOf('(')) > 0 
              && _param.IndexOf(')') == _param.Length - 1;
    }
    
    public static bool parseMParam(string _param, out string _m_name, out float[] _f_args)
    {
        // The trailing ')' is cut and the rest split on parentheses and commas with empties
        // dropped, so "move(1.5,2)" gives ["move","1.5","2"]: name "move", arguments [1.5, 2].
        string[] buf = _param.Substring(0, _param.Length-1).Split(seps, StringSplitOptions.RemoveEmptyEntries);
        // With no arguments, as in "move()", the argument array is null rather than empty.
        float[] floatArgs = buf.Length <= 1 ? null : new float[buf.Length - 1];
        for(int i=1; i<buf.Length; ++i)
        {
            // Any argument that is not a float fails the whole parse, and both out values are
            // null.
            if( false==float.TryParse(buf[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out floatArgs[i-1]) )
            {
                Debug.Log("float型に変換できない引数がありました");
                _m_name = null;
                _f_args = null;
                return false;
            }
        }
        _m_name = buf[0];
        _f_args = floatArgs;
        return true;
    }
}
