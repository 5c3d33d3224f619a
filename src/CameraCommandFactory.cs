/*
 * Turns a command name and string parameters into a configured camera command object, and builds
 * easing functions from interpolation strings. instantiateCommandWithStrParams parses the name
 * into eCameraCommand and maps it through COMMAND_TABLE to one of the nested command classes. It
 * creates that class by reflection through its non-public constructor, then lets the command
 * validate its parameters; any failed step logs an error and returns null. Most commands derive
 * from TransitionableCommand, whose timer advances in preUpdate and whose getFactor is handed to
 * Interpolate, along with the incoming chain value and a goal, in the calcGoal overrides. The
 * animation commands claim no calc marks and instead drive the camera's Animation component
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Commandのインスタンス化
/// </summary>
public class CameraCommandFactory : SingletonFactory<CameraCommandFactory>
{
    /// <summary>
    /// ポジションとコマンドクラスを関連付けしたハッシュテーブル
    /// </summary>
    private static readonly Dictionary<eCameraCommand, Type> COMMAND_TABLE = new Dictionary<eCameraCommand, Type>(){
        {
            eCameraCommand._THE_ROOT_, typeof(RootCommand)
        },
        {
            eCameraCommand.CAMCMD_LOOK_RESET, typeof(LookResetCommand)
        },
        {
            eCameraCommand.CAMCMD_EYE_RESET, typeof(EyeResetCommand)
        },
        {
            eCameraCommand.CAMCMD_LOOK_FOR, typeof(LookForCommand)
        },
        {
            eCameraCommand.CAMCMD_EYE_FOLLOW_FOR, typeof(FollowForCommand)
        },
        {
            eCameraCommand.CAMCMD_EYE_ATTACH_FOR, typeof(AttachForCommand)
        },
        {
            eCameraCommand.CAMCMD_LOOK_DETACH, typeof(LookDetachCommand)
        },
        {
            eCameraCommand.CAMCMD_EYE_DETACH, typeof(EyeDetachCommand)
        },
        {
            eCameraCommand.CAMCMD_ANIM_CROSSFADE, typeof(AnimCrossFadeCommand)
        },
        {
            eCameraCommand.CAMCMD_ANIM_BLENDIN, typeof(AnimBlendInCommand)
        },
        {
            eCameraCommand.CAMCMD_ANIM_BLENDIN_ADD, typeof(AnimAddBlendInCommand)
        },
        {
            eCameraCommand.CAMCMD_ANIM_BLENDOUT, typeof(AnimBlendOutCommand)
        },
    };

    /******************************************************************/
    public struct InterpolateMethodTableValueEntry
    {
        /// <summary>
        /// Number of floats the interpolation string must supply.
        /// createInterpolationFactorMethodWithStrParams rejects a parsed list of any other length,
        /// and it counts a null list as zero.
        /// </summary>
        public int arg_count;
        /// <summary>
        /// Given the parsed argument list, returns the easing function of t. Entries with arg_count
        /// 0 never read the list, so it may be null for them.
        /// </summary>
        public Func<float[], Func<float, float>> create_method;

        /**********************************************************************/
        public InterpolateMethodTableValueEntry(int _arg_count, Func<float[], Func<float, float>> _create_method)
        {
            arg_count = _arg_count;
            create_method = _create_method;
        }
    }

    /// <summary>
    /// Keys are the method names accepted in interpolation strings, and "none" and "clamp" build
    /// the same Clamp function. Only bezier2 reads its list: for a parsed list [0.3], df is
    /// captured as 0.3 when the function is built, and each call passes t and that fixed 0.3 to
    /// Bezier2.
    /// </summary>
    public static readonly Dictionary<string, InterpolateMethodTableValueEntry> INTERPOLATION_METHOD_TABLE
        = new Dictionary<string, InterpolateMethodTableValueEntry>()
    {
        {
            "none", new InterpolateMethodTableValueEntry(0, (list) => (t) => Interpolate.Method.Clamp(t) )
        },
        {
            "clamp", new InterpolateMethodTableValueEntry(0, (list) => (t) => Interpolate.Method.Clamp(t) )
        },
        {
            "linear", new InterpolateMethodTableValueEntry(0, (list) => (t) => Interpolate.Method.Linear(t) )
        },
        {
            "sin-half", new InterpolateMethodTableValueEntry(0, (list) => (t) => Interpolate.Method.SinHalf(t) )
        },
        {
            "cos-half", new InterpolateMethodTableValueEntry(0, (list) => (t) => Interpolate.Method.CosHalf(t) )
        },
        {
            "sin", new InterpolateMethodTableValueEntry(0, (list) => (t) => Interpolate.Method.Sin(t) )
        },
        {
            "cos", new InterpolateMethodTableValueEntry(0, (list) => (t) => Interpolate.Method.Cos(t) )
        },
        {
            "bezier2", new InterpolateMethodTableValueEntry(1, (list) => { float df = list[0]; return (t) => Interpolate.Method.Bezier2(t, df); } )
        },
    };

    /// <summary>
    /// Holds the same eight names as INTERPOLATION_METHOD_TABLE, in the same order. A Dictionary
    /// guarantees no enumeration order, so this array is the fixed ordering of those names. Adding
    /// a method to one of the two without the other makes them disagree.
    /// </summary>
    public static readonly string [] INTERPOLATION_METHOD_NAME_INDEXED_NAMES =
    {
        "none",
        "clamp",
        "linear",
        "sin-half",
        "cos-half",
        "sin",
        "cos",
        "bezier2",
    };

    /******************************************************************/
    public CameraCommandBase instantiateCommandWithStrParams(string _command_name, string[] _params, CameraController _context, bool _in_editor = false)
    {
        // A null context is accepted only in editor mode. Every command class below then skips its
        // scene lookups (target objects, animation clips) and checks the parameters alone.
        if (!_in_editor && _context == null) {
            Debug.LogError("_contextが null で渡されました。このパラメータへnullを指定出来るのは _in_editor=true の時に限られます。  [command name]"+ _command_name);
            return null;
        }

        CameraCommandBase created_command = null;

        eCameraCommand eCmd;
        // Enum.Parse is case-sensitive here and throws on an unknown or null name, which the catch
        // turns into a logged null result. A numeric string such as "99" parses without throwing
        // even when no member has that value; the COMMAND_TABLE lookup below then rejects it.
        try {
            eCmd = (eCameraCommand)Enum.Parse(typeof(eCameraCommand), _command_name);
        }
        catch (Exception e) {
            Debug.LogError("指定された名前のコマンドは存在しません  [command name]" + _command_name +" [exception]" + e);
            return null;
        }

        // Only the twelve members mapped in COMMAND_TABLE can be created; any other parsed value
        // ends here with a logged error.
        Type typeOfCommand = COMMAND_TABLE.ContainsKey(eCmd) ? COMMAND_TABLE[eCmd] : null;
        if (typeOfCommand == null) {
            Debug.LogError("指定されたコマンドがコマンドテーブルに登録されていません!!  [command name]" + _command_name );
            return null;
        }

        // Every registered class declares a protected constructor, hence NonPublic in the flags.
        // Each one must take exactly one eCameraCommand, which is passed on so the base
        // constructor receives the command's own id. A type without such a constructor makes
        // InvokeMember throw, and nothing in this method catches that.
        created_command = (CameraCommandBase)typeOfCommand.InvokeMember(
            null,  // コンストラクタなのでnullで良い
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.CreateInstance, 
            null,  //バインダーがわからんので詳細不明だけど
            null,  // コンストラクタなのでオブジェクト指定もnull
            new object[]{ eCmd });

        // The created command checks its own parameters. A false result discards the instance, so
        // a command is returned only after its parameters have passed.
        if( !created_command.doValidateParamsFormat(_params, _context) ){
            return null;
        }

        return created_command;
    }

    /// <summary>
    /// Splits an interpolation string, such as the "linear()" used by AnimCrossFadeCommand, into a
    /// name and a float list via parseMParam, then builds the matching easing function. Each
    /// failure logs and returns null, which parseTransitionParams treats as a setup failure.
    /// </summary>
    public static Func<float, float> createInterpolationFactorMethodWithStrParams(string _m_type_param)
    {
        string name; float[] list;

        if( !CameraCommandBase.parseMParam(_m_type_param, out name, out list) ){
            Debug.LogError("フォーマットエラー  [interpolation name]"+ _m_type_param);
            return null;
        }
        // An unknown name is rejected before the argument count is compared, so the count check
        // below can index the table without a missing key.
        if(!INTERPOLATION_METHOD_TABLE.ContainsKey(name)) {
            Debug.LogError("指定された名前の補間メソッドは存在しません  [interpolation name]"+ _m_type_param);
            return null;
        }

        // A missing list counts as zero arguments. So "linear" with no list passes (0 == 0), while
        // "bezier2" with no list fails (0 != 1), and so does "linear" given one number.
        if((list!=null? list.Length: 0) != INTERPOLATION_METHOD_TABLE[name].arg_count){
            Debug.LogError("補間関数パラメータ内の引数の数が合いません  [interpolation name]"+ _m_type_param);
            return null;
        }

        Func<float,float> factorMethod = INTERPOLATION_METHOD_TABLE[name].create_method(list);
        if(factorMethod == null) {
            Debug.LogError("指定された補間メソッドの係数に不備があります  [interpolation name]"+ _m_type_param);
            return null;
        }

        return factorMethod;
    }

    /******************************************************************/
    public class RootCommand : CameraCommandBase
    {
        /// <summary>
        /// Needs no parameters. Its calc methods ignore the chain value passed in and return the
        /// controller's live state: its own transform for position and rotation, the translation
        /// layer's position for the look-at, and the controlled camera's field of view.
        /// </summary>
        protected RootCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
            sweepStatus = CameraCommandBase.CALC_MASK; //最低でもこの対象の計算実行するんだよー
        }

        /// <summary>
        /// Claims no marks. Because isCompletedOverlayOf also answers false for every flag, no
        /// overlay ever reports this command as complete.
        /// </summary>
        public override int getCalcMarks()
        {
            return 0;
        }
        public override bool isCompletedOverlayOf(int _mark_flag)
        {
            return false; //何を上書きしても完了扱いにはならない
        }

        public override Vector3 calcGoalFollowPos(CameraController _context, Vector3 _chain_pos)
        {
            return _context.transform.position;
        }
        public override Quaternion calcGoalFollowRot(CameraController _context, Quaternion _chain_rot)
        {
            return _context.transform.rotation;
        }

        public override Vector3 calcGoalLookat(CameraController _context, Vector3 _chain_look)
        {
            // The look-at comes from the translation layer object, not from the controller
            // transform that supplies position and rotation.
            return _context.getTranslationLayer().transform.position;
        }

        public override float calcGoalFov(CameraController _context, float _chain_fov)
        {
            return _context.getControlledCamera().fieldOfView;
        }

        /// <summary>
        /// A null format means no parameters are expected, which matches validFormatParamsProc
        /// accepting any list.
        /// </summary>
        protected override string getParameterValidationFormat()
        {
            return null; //このコマンドヘのパラメータは不要
        }
        protected override bool validFormatParamsProc(string[] _param_list, CameraController _context)
        {
            return true; //このコマンドヘのパラメータは不要
        }
        protected override string getInvalidFormatParamMessage(string _param, int _invalid_param_idx)
        {
            return null;
        }
    }

    /******************************************************************/
    public abstract class TransitionableCommand : CameraCommandBase
    {
        /// <summary>
        /// Starts at 0, grows by Time.deltaTime in preUpdate, and is clamped there to
        /// transDuration.
        /// </summary>
        private float transElapsed;
        /// <summary>
        /// Set from the time parameter by parseTransitionParams. With a duration of 0,
        /// isTransitionEnd is true before the first update.
        /// </summary>
        private float transDuration;
        /// <summary>
        /// Easing function applied to elapsed/duration. It is built by parseTransitionParams and
        /// called only from getFactor.
        /// </summary>
        private Func<float, float> factorMethod;

        protected TransitionableCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
        }

        /// <summary>
        /// Time advances in scaled game time and stops exactly at the duration. Every subclass
        /// override here calls this first, so isTransitionEnd and getFactor already reflect the
        /// current frame when the subclass acts.
        /// </summary>
        public override void preUpdate(CameraController _context)
        {
            // 補間経過時間の更新
            transElapsed += Time.deltaTime;
            if(transElapsed > transDuration) {
                transElapsed = transDuration; //補間時間以上は進めない
            }
        }
        /// <summary>
        /// True once elapsed reaches the duration. Because preUpdate clamps rather than resets, it
        /// stays true from then on.
        /// </summary>
        public bool isTransitionEnd()
        {
            return transElapsed >= transDuration;
        }

        protected float getFactor()
        {
            // Both ends are pinned before the easing function runs: at or past the duration the
            // factor is exactly 1, and at or below zero it is 0. Otherwise, for duration 2 and
            // elapsed 0.5, the easing function receives 0.25. A duration of 0 takes the first
            // branch, so no division by zero occurs.
            return (transElapsed >= transDuration)? 1f : transElapsed <= 0f? 0f : factorMethod(transElapsed / transDuration);
        }

        /// <summary>
        /// Reads two consecutive entries starting at _start_idx: the time, then the interpolation
        /// string. Callers pass 0, 1 or 2 according to how many leading parameters they consume,
        /// which is the position of T in their format string.
        /// </summary>
        protected bool parseTransitionParams(string[] _param_list, int _start_idx)
        {
            transDuration = CameraCommandBase.parseTParam(_param_list[_start_idx]);

            factorMethod = CameraCommandFactory.createInterpolationFactorMethodWithStrParams(_param_list[_start_idx+1]);
            if(factorMethod == null) {
                Debug.LogError( string.Format("補間設定を見直してください!!  [command]{0} [interpolation method name]{1}", 
                                                 getTag(), _param_list[_start_idx+1]) );
                return false; //補間パラメータがない・もしくは異常なんで失敗ー
            }

            return true; //セットアップに必要なパラメータを正常に収集した
        }
    }

    /******************************************************************/
    public class LookResetCommand : TransitionableCommand
    {
        protected GameObject target; //目標とする位置

        protected LookResetCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
        }

        public override int getCalcMarks()
        {
            return CameraCommandBase.MARK_LOOKAT; //視点の算出結果を上書き
        }
        public override bool isCompletedOverlayOf(int _mark_flag)
        {
            // Uses exact equality, so only a flag that is MARK_LOOKAT alone qualifies; a flag that
            // also carries other bits does not. The result stays false until the transition ends.
            return _mark_flag == CameraCommandBase.MARK_LOOKAT && isTransitionEnd();
        }

        /// <summary>
        /// フォローポイントへ返される値を決定する
        /// </summary>
        /// <param name="_context"></param>
        /// <param name="_chain_look"></param>
        /// <returns></returns>
        public override Vector3 calcGoalLookat(CameraController _context, Vector3 _chain_look)
        {
            // The translation layer's position is read anew on every call, so the goal follows the
            // layer if it moves during the transition.
            return Interpolate.vector3(_chain_look, _context.getTranslationLayer().transform.position, getFactor());
        }

        protected override string getParameterValidationFormat()
        {
            //[0] 補間時間, [1] 補間メソッド名
            return "TM";
        }
        protected override bool validFormatParamsProc(string[] _param_list, CameraController _context)
        {
            if( !parseTransitionParams(_param_list, 0) ) {
                return false; //補間パラメータがない・もしくは異常なんで失敗ー
            }

            return true; //セットアップに必要なパラメータを正常に収集した
        }
        protected override string getInvalidFormatParamMessage(string _param, int _invalid_param_idx)
        {
            return null;
        }
    }

    /******************************************************************/
    public class EyeResetCommand : TransitionableCommand
    {
        protected GameObject target; //目標とする位置

        protected EyeResetCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
        }

        public override int getCalcMarks()
        {
            return CameraCommandBase.MARK_FOLLOWPOS | CameraCommandBase.MARK_FOLLOWROT; //座標・回転の算出結果を上書き
        }
        public override bool isCompletedOverlayOf(int _mark_flag)
        {
            // Unlike the look commands, any flag that shares a bit with position or rotation
            // qualifies. MARK_FOLLOWPOS alone, or combined with other bits, passes once the
            // transition ends.
            return (_mark_flag & (CameraCommandBase.MARK_FOLLOWPOS | CameraCommandBase.MARK_FOLLOWROT)) != 0 && isTransitionEnd();
        }

        /// <summary>
        /// フォローポイントへ返される値を決定する
        /// </summary>
        /// <param name="_context"></param>
        /// <param name="_chain_pos"></param>
        /// <returns></returns>
        public override Vector3 calcGoalFollowPos(CameraController _context, Vector3 _chain_pos)
        {
            // The reset goal is the controller's own transform, read on every call, for both
            // position and rotation.
            return Interpolate.vector3(_chain_pos, _context.transform.position, getFactor());
        }
        public override Quaternion calcGoalFollowRot(CameraController _context, Quaternion _chain_rot)
        {
            return Interpolate.quaternion(_chain_rot, _context.transform.rotation, getFactor());
        }

        protected override string getParameterValidationFormat()
        {
            //[0] 補間時間, [1] 補間メソッド名
            return "TM";
        }
        protected override bool validFormatParamsProc(string[] _param_list, CameraController _context)
        {
            if( !parseTransitionParams(_param_list, 0) ) {
                return false; //補間パラメータがない・もしくは異常なんで失敗ー
            }

            return true; //セットアップに必要なパラメータを正常に収集した
        }
        protected override string getInvalidFormatParamMessage(string _param, int _invalid_param_idx)
        {
            return null;
        }
    }

    /******************************************************************/
    public class LookDetachCommand : TransitionableCommand
    {
        /// <summary>
        /// Copy of the controller's prevLookAt, refreshed every frame while the transition runs and
        /// held once it ends.
        /// </summary>
        protected Vector3 prevLookPos; //目標とする位置

        protected LookDetachCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
        }

        /******************************************************************/
        public override int getCalcMarks()
        {
            return CameraCommandBase.MARK_LOOKAT; //視点の算出結果を上書き
        }
        public override bool isCompletedOverlayOf(int _mark_flag)
        {
            return _mark_flag == CameraCommandBase.MARK_LOOKAT && isTransitionEnd();
        }

        /// <summary>
        /// 更新前処理
        /// </summary>
        /// <param name="_context"></param>
        public override void preUpdate(CameraController _context)
        {
            // 時間経過の更新
            base.preUpdate(_context);
            // base.preUpdate runs first, so the frame on which the timer reaches the duration no
            // longer copies prevLookAt. The point stays at the previous frame's value, and
            // calcGoalLookat keeps using it from then on.
            if (!isTransitionEnd()) {
                prevLookPos = _context.prevLookAt;
            }
        }

        /// <summary>
        /// フォローポイントへ返される値を決定する
        /// </summary>
        /// <param name="_context"></param>
        /// <param name="_chain_look"></param>
        /// <returns></returns>
        public override Vector3 calcGoalLookat(CameraController _context, Vector3 _chain_look)
        {
            // The goal is the captured point rather than a scene object, so nothing here depends
            // on a target existing.
            return Interpolate.vector3(_chain_look, prevLookPos, getFactor());
        }

        protected override string getParameterValidationFormat()
        {
            //[0] 補間時間, [1] 補間メソッド名
            return "TM";
        }
        protected override bool validFormatParamsProc(string[] _param_list, CameraController _context)
        {
            if( !parseTransitionParams(_param_list, 0) ) {
                return false; //補間パラメータがない・もしくは異常なんで失敗ー
            }

            return true; //セットアップに必要なパラメータを正常に収集した
        }
        protected override string getInvalidFormatParamMessage(string _param, int _invalid_param_idx)
        {
            return null;
        }
    }

    /******************************************************************/
    public class EyeDetachCommand : TransitionableCommand
    {
        /// <summary>
        /// Copies of the controller's previous eye position and rotation, refreshed each frame
        /// until the transition ends and held afterwards.
        /// </summary>
        protected Vector3 prevEyePos;
        protected Quaternion prevEyeRot;

        protected EyeDetachCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
        }

        public override int getCalcMarks()
        {
            return CameraCommandBase.MARK_FOLLOWPOS | CameraCommandBase.MARK_FOLLOWROT; //座標・回転の算出結果を上書き
        }
        public override bool isCompletedOverlayOf(int _mark_flag)
        {
            return (_mark_flag & (CameraCommandBase.MARK_FOLLOWPOS | CameraCommandBase.MARK_FOLLOWROT)) != 0 && isTransitionEnd();
        }

        /// <summary>
        /// 更新前処理
        /// </summary>
        /// <param name="_context"></param>
        public override void preUpdate(CameraController _context)
        {
            // 時間経過の更新
            base.preUpdate(_context);
            // Checked after the timer advance, so the values captured on the last running frame
            // are the ones kept from then on.
            if (!isTransitionEnd()) {
                prevEyePos = _context.prevEyePos;
                prevEyeRot = _context.prevEyeRot;
            }
        }

        /// <summary>
        /// フォローポイントへ返される値を決定する
        /// </summary>
        /// <param name="_context"></param>
        /// <param name="_chain_pos"></param>
        /// <returns></returns>
        public override Vector3 calcGoalFollowPos(CameraController _context, Vector3 _chain_pos)
        {
            return Interpolate.vector3(_chain_pos, prevEyePos, getFactor());
        }
        public override Quaternion calcGoalFollowRot(CameraController _context, Quaternion _chain_rot)
        {
            return Interpolate.quaternion(_chain_rot, prevEyeRot, getFactor());
        }

        protected override string getParameterValidationFormat()
        {
            //[0] 補間時間, [1] 補間メソッド名
            return "TM";
        }
        protected override bool validFormatParamsProc(string[] _param_list, CameraController _context)
        {
            if( !parseTransitionParams(_param_list, 0) ) {
                return false; //補間パラメータがない・もしくは異常なんで失敗ー
            }

            return true; //セットアップに必要なパラメータを正常に収集した
        }
        protected override string getInvalidFormatParamMessage(string _param, int _invalid_param_idx)
        {
            return null;
        }
    }

    /******************************************************************/
    public class LookForCommand : TransitionableCommand
    {
        /// <summary>
        /// Object resolved by name during validation. It stays unassigned when validation ran
        /// without a context.
        /// </summary>
        protected GameObject target; //目標とする位置

        protected LookForCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
        }

        public override int getCalcMarks()
        {
            return CameraCommandBase.MARK_LOOKAT; //視点の算出結果を上書き
        }
        public override bool isCompletedOverlayOf(int _mark_flag)
        {
            return _mark_flag == CameraCommandBase.MARK_LOOKAT && isTransitionEnd();
        }

        public override Vector3 calcGoalLookat(CameraController _context, Vector3 _chain_look)
        {
            // While the target is inactive in the hierarchy, the chain look-at passes through
            // unchanged but the timer keeps advancing. A target that becomes active late is
            // therefore met with an already advanced factor.
            return (!target.activeInHierarchy)? _chain_look: Interpolate.vector3(_chain_look, target.transform.position, getFactor());
        }

        protected override string getParameterValidationFormat()
        {
            //[0] ターゲットのオブジェクト名
            //[1] 補間時間, [2] 補間メソッド名
            return "STM";
        }
        /// <summary>
        /// The name is resolved once here through FindTargetObjectByName and the reference kept, so
        /// renaming the object later has no effect. With a null context the lookup is skipped, and
        /// only entries [1] and [2] are checked.
        /// </summary>
        protected override bool validFormatParamsProc(string[] _param_list, CameraController _context)
        {
            // 指定されるターゲットオブジェクトを名前から検索します
            if (_context != null && ( target = _context.FindTargetObjectByName(_param_list[0])) == null) {
                Debug.LogError( string.Format("指定された名前のオブジェクトを見つけられません!!  [command]{0} [not found bject]{1}", 
                                                 getTag(), _param_list[0]) );
                return false;
            }
            //補間情報の取得 
            if( !parseTransitionParams(_param_list, 1) ) {
                return false; //補間パラメータがない・もしくは異常なんで失敗ー
            }

            return true; //セットアップに必要なパラメータを正常に収集した
        }
        protected override string getInvalidFormatParamMessage(string _param, int _invalid_param_idx)
        {
            return null;
        }
    }

    /******************************************************************/
    public class FollowForCommand : TransitionableCommand
    {
        protected GameObject target; //目標とする位置

        protected FollowForCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
        }

        public override int getCalcMarks()
        {
            return CameraCommandBase.MARK_FOLLOWPOS | CameraCommandBase.MARK_FOLLOWROT; //座標・回転の算出結果を上書き
        }
        public override bool isCompletedOverlayOf(int _mark_flag)
        {
            return (_mark_flag & (CameraCommandBase.MARK_FOLLOWPOS | CameraCommandBase.MARK_FOLLOWROT)) != 0 && isTransitionEnd();
        }

        public override Vector3 calcGoalFollowPos(CameraController _context, Vector3 _chain_pos)
        {
            // The position goal is the target's position. calcGoalFollowRot below aims at the
            // controller's own rotation, not the target's.
            return (!target.activeInHierarchy)? _chain_pos: Interpolate.vector3(_chain_pos, target.transform.position, getFactor());
        }
        public override Quaternion calcGoalFollowRot(CameraController _context, Quaternion _chain_rot)
        {
            return (!target.activeInHierarchy)? _chain_rot: Interpolate.quaternion(_chain_rot, _context.transform.rotation, getFactor());
        }

        protected override string getParameterValidationFormat()
        {
            //[0] ターゲットのオブジェクト名
            //[1] 補間時間, [2] 補間メソッド名
            return "STM";
        }
        /// <summary>
        /// Same lookup rule as LookForCommand: with a null context the target stays unassigned and
        /// only the transition entries are parsed.
        /// </summary>
        protected override bool validFormatParamsProc(string[] _param_list, CameraController _context)
        {
            // 指定されるターゲットオブジェクトを名前から検索します
            if (_context != null && ( target = _context.FindTargetObjectByName(_param_list[0])) == null) {
                Debug.LogError( string.Format("指定された名前のオブジェクトを見つけられません!!  [command]{0} [not found bject]{1}", 
                                                 getTag(), _param_list[0]) );
                return false;
            }
            //補間情報の取得 
            if( !parseTransitionParams(_param_list, 1) ) {
                return false; //補間パラメータがない・もしくは異常なんで失敗ー
            }

            return true; //セットアップに必要なパラメータを正常に収集した
        }
        protected override string getInvalidFormatParamMessage(string _param, int _invalid_param_idx)
        {
            return null;
        }
    }

    /******************************************************************/
    public class AttachForCommand : FollowForCommand
    {
        /// <summary>
        /// Inherits its parameters, marks, completion test, target lookup and position goal from
        /// FollowForCommand. Only the rotation goal differs.
        /// </summary>
        protected AttachForCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
        }

        public override Quaternion calcGoalFollowRot(CameraController _context, Quaternion _chain_rot)
        {
            // Rotation eases toward the target's own rotation, so both position and orientation
            // follow the target.
            return (!target.activeInHierarchy)? _chain_rot: Interpolate.quaternion(_chain_rot, target.transform.rotation, getFactor());
        }
    }

    /******************************************************************/
    public class AnimCrossFadeCommand : TransitionableCommand
    {
        /// <summary>
        /// Claims no marks and never reports overlay completion. Its visible effect comes from the
        /// Animation CrossFade started during validation, and its timer only decides when it calls
        /// markDeactiveOf.
        /// </summary>
        protected AnimCrossFadeCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
            sweepStatus = CameraCommandBase.CALC_MASK; // 最低でもこの対象の計算実行するんだよー
        }

        public override int getCalcMarks()
        {
            return 0; //算出結果を上書きしない
        }
        public override bool isCompletedOverlayOf(int _mark_flag)
        {
            return false; //何を上書きしても完了扱いにはならない
        }


        /// <summary>
        /// 更新前処理
        /// </summary>
        /// <param name="_context"></param>
        public override void preUpdate(CameraController _context)
        {
            base.preUpdate(_context);
            // This is the only reaction to completion: once the timer ends, MARK_REMOVABLE is
            // passed to markDeactiveOf.
            if(isTransitionEnd()){
                markDeactiveOf(CameraCommandBase.MARK_REMOVABLE);
            }
        }

        protected override string getParameterValidationFormat()
        {
            //[0] アニメの名前, [1] 補間時間
            return "ST";
        }
        protected override bool validFormatParamsProc(string[] _param_list, CameraController _context)
        {
            // With a null context, both the clip check and the CrossFade call are skipped, leaving
            // only the timer setup below.
            if( _context != null ){
                string nameAnim = _param_list[0];

                //アニメが存在することのチェック
                if ( !_context.getControlledCamera().animation.GetClip(nameAnim) ){
                    Debug.LogError( string.Format("指定された名前のアニメーションは割り当てられていません!!  [command]{0} [not found bject]{1}",
                        getTag(), _param_list[0]) );
                    return false;
                }

                //クロスフェードの管理をUnityのアニメーションシステムに委譲する
                float t = CameraCommandBase.parseTParam(_param_list[1]);
                // CrossFade starts here during validation, at creation time, rather than in
                // preUpdate. The Animation component then runs the fade over t seconds by itself.
                _context.getControlledCamera().animation.CrossFade(nameAnim, t);
            }

            //補間情報の取得
            if( !parseTransitionParams(new string [] { _param_list[1], "linear()" } , 0) ) {
                return false; //補間パラメータがない・もしくは異常なんで失敗ー
            }

            return true; //セットアップに必要なパラメータを正常に収集した
        }
        protected override string getInvalidFormatParamMessage(string _param, int _invalid_param_idx)
        {
            return null;
        }
    }

    /******************************************************************/
    public class AnimBlendInCommand : TransitionableCommand
    {
        /// <summary>
        /// This class leaves the field at the enum default, AnimationBlendMode.Blend.
        /// AnimAddBlendInCommand sets Additive in its constructor.
        /// </summary>
        protected AnimationBlendMode blendMode;
        /// <summary>
        /// Weight to reach at the end of the transition. It is parsed from entry [1] during
        /// validation and applied per frame in preUpdate.
        /// </summary>
        private float goalBlentWeight;
        private string targetAnimName;

        protected AnimBlendInCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
            sweepStatus = CameraCommandBase.CALC_MASK; // 最低でもこの対象の計算実行するんだよー
        }

        public override int getCalcMarks()
        {
            return 0; //算出結果を上書きしない
        }
        public override bool isCompletedOverlayOf(int _mark_flag)
        {
            return false; //何を上書きしても完了扱いにはならない
        }


        /// <summary>
        /// 更新前処理
        /// </summary>
        /// <param name="_context"></param>
        public override void preUpdate(CameraController _context)
        {
            base.preUpdate(_context);

            Animation anim = _context.getControlledCamera().animation; //アニメーション再生を管理しているシステムへ委譲する
            // The mode is applied on every update rather than once at setup. The indexer needs
            // targetAnimName, which validation stored.
            anim[targetAnimName].blendMode = blendMode;
            // Interpolate.fval receives 0, the goal weight and the eased factor. Because getFactor
            // returns exactly 1 once the timer ends, the last call passes factor 1 with the goal
            // weight.
            anim.Blend(targetAnimName, Interpolate.fval(0, goalBlentWeight, getFactor()) ); //補間したブレンド率を設定する

            // Completion is checked after Blend, so the final frame still sets the weight before
            // markDeactiveOf is called.
            if(isTransitionEnd()){
                markDeactiveOf(CameraCommandBase.MARK_REMOVABLE);
            }
        }


        protected override string getParameterValidationFormat()
        {
            //[0] アニメの名前, [1] 目標ブレンド率, [2] 補間時間, [3] 補間メソッド名
            return "SFTM";
        }
        protected override bool validFormatParamsProc(string[] _param_list, CameraController _context)
        {
            // The clip name is stored even with a null context, since preUpdate indexes the
            // Animation component by it.
            targetAnimName = _param_list[0];

            //アニメが存在することのチェック
            if ( _context != null && !_context.getControlledCamera().animation.GetClip(targetAnimName) ){
                Debug.LogError( string.Format("指定された名前のアニメーションは割り当てられていません!!  [command]{0} [not found bject]{1}",
                    getTag(), _param_list[0]) );
                return false;
            }

            // float.Parse throws on malformed text instead of returning false, and reads the
            // decimal separator as '.' regardless of the current culture.
            goalBlentWeight = float.Parse(_param_list[1], System.Globalization.CultureInfo.InvariantCulture); //目標重は更新毎の処理なんで、ここでは退避させる


            //補間情報の取得
            if( !parseTransitionParams(_param_list, 2) ) {
                return false; //補間パラメータがない・もしくは異常なんで失敗ー
            }

            return true; //セットアップに必要なパラメータを正常に収集した
        }
        protected override string getInvalidFormatParamMessage(string _param, int _invalid_param_idx)
        {
            return null;
        }
    }

    /******************************************************************/
    public class AnimAddBlendInCommand : AnimBlendInCommand
    {
        protected AnimAddBlendInCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
            // Runs after AnimBlendInCommand's constructor, so Additive replaces the default Blend
            // mode. Every other step is inherited.
            blendMode = AnimationBlendMode.Additive;
        }

        public override int getCalcMarks()
        {
            return 0; //算出結果を上書きしない
        }
    }

    /******************************************************************/
    public class AnimBlendOutCommand : TransitionableCommand
    {
        /// <summary>
        /// Blend mode the clip had when validation ran with a context. It is reapplied each frame
        /// so the fade-out keeps that mode.
        /// </summary>
        protected AnimationBlendMode beginBlendMode;
        /// <summary>
        /// Clip weight at validation time, which is the starting weight of the fade.
        /// </summary>
        private float beginBlentWeight;
        private string targetAnimName;

        protected AnimBlendOutCommand(eCameraCommand e_command) 
            : base(e_command) 
        {
            sweepStatus = CameraCommandBase.CALC_MASK; // 最低でもこの対象の計算実行するんだよー
        }

        public override int getCalcMarks()
        {
            return 0; //算出結果を上書きしない
        }
        public override bool isCompletedOverlayOf(int _mark_flag)
        {
            return false; //何を上書きしても完了扱いにはならない
        }


        /// <summary>
        /// 更新前処理
        /// </summary>
        /// <param name="_context"></param>
        public override void preUpdate(CameraController _context)
        {
            base.preUpdate(_context);

            Animation anim = _context.getControlledCamera().animation; //アニメーション再生を管理しているシステムへ委譲する
            anim[targetAnimName].blendMode = beginBlendMode;
            // The reverse of AnimBlendInCommand: fval receives the saved starting weight, 0 and
            // the eased factor.
            anim.Blend(targetAnimName, Interpolate.fval(beginBlentWeight, 0, getFactor()) ); //補間したブレンド率を設定する

            if(isTransitionEnd()){
                markDeactiveOf(CameraCommandBase.MARK_REMOVABLE);
            }
        }

        protected override string getParameterValidationFormat()
        {
            //[0] アニメの名前, [1] 補間時間, [2] 補間メソッド名
            return "STM";
        }
        protected override bool validFormatParamsProc(string[] _param_list, CameraController _context)
        {
            targetAnimName = _param_list[0];

            //アニメが存在することのチェック
            if ( _context != null && !_context.getControlledCamera().animation.GetClip(targetAnimName) ){
                Debug.LogError( string.Format("指定された名前のアニメーションは割り当てられていません!!  [command]{0} [not found bject]{1}",
                    getTag(), _param_list[0]) );
                return false;
            }

            //補間情報の取得
            if( !parseTransitionParams(_param_list, 1) ) {
                return false; //補間パラメータがない・もしくは異常なんで失敗ー
            }

            if(_context != null) {
                Animation anim = _context.getControlledCamera().animation;
                // Captured at creation rather than on the first update. With a null context, both
                // fields keep their defaults: Blend mode and weight 0.
                beginBlendMode = anim [ targetAnimName ].blendMode; //初期設定のブレンドモードを退避させる
                beginBlentWeight = anim [ targetAnimName ].weight; //初期設定のブレンド率を退避させる
            }

            return true; //セットアップに必要なパラメータを正常に収集した
        }
        protected override string getInvalidFormatParamMessage(string _param, int _invalid_param_idx)
        {
            return null;
        }
    }
}
