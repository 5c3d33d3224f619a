/*
 * Builds character physics and procedural-motion components on a doll hierarchy from cPhysicsData
 * assets, with one asset per body slot. The Build and Rebuild entry points choose the data for
 * each slot from a character appearance, a mannequin appearance or a single part id. Initialize
 * clears earlier state through Clean and Terminate, then Setting walks the loaded data in a fixed
 * order to create swing containers, expression components, dynamic bones, colliders, rigidbodies
 * and joints. Every added component is recorded in mComponents, so Terminate can destroy it and
 * Messaging can reach the race-start components. Messaging also records the doll's local pose once
 * and restores it before later rebuilds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Most targets are looked up by name beneath the child that DollRoot resolves, then beneath the
/// swing root.
/// </summary>
public class cPhysicsExpression : MonoBehaviour
{
    /// <summary>
    /// The seven slot fields hold one data asset per slot. A null slot adds nothing, because
    /// Setting drops nulls before any step runs.
    /// </summary>
    [SerializeField]
    private cPhysicsData mBody;
    [SerializeField]
    private cPhysicsData mArms;
    [SerializeField]
    private cPhysicsData mLegs;
    [SerializeField]
    private cPhysicsData mHair;
    [SerializeField]
    private cPhysicsData mAcce1;
    [SerializeField]
    private cPhysicsData mAcce2;
    [SerializeField]
    private cPhysicsData mBust;
    /// <summary>
    /// SwingRootSetting creates this only when some data lists a swing root. FindTarget searches it
    /// after the doll root, so it has to exist before the steps that name its children.
    /// </summary>
    private GameObject mSwingRoot;
    /// <summary>
    /// Holds every component added through SettingData, in creation order. It is null before
    /// Setting runs and again after Terminate, and SettingEnabled needs it non-null.
    /// </summary>
    private List<Component> mComponents;
    /// <summary>
    /// Holds the non-null slot data gathered by Setting. SettingForeach walks it in the order the
    /// slots were added.
    /// </summary>
    private List<cPhysicsData> mPhysics;
    /// <summary>
    /// Holds the local pose of each transform under the doll root, taken on the first "formreset".
    /// While it is null, the "active" and "deactive" messages do nothing.
    /// </summary>
    private Dictionary<Transform, TRS> mForm;
    /// <summary>
    /// The cache fields hold the part id last applied to each slot, and IsModify compares against
    /// them. A value of 0 means the slot uses the doll's own data. Bust has no cache field.
    /// </summary>
    private int mCacheBody;
    private int mCacheArms;
    private int mCacheLegs;
    private int mCacheHair;
    private int mCacheAcce1;
    private int mCacheAcce2;
    /// <summary>
    /// When true, Initialize skips Setting, and the next LateUpdate runs it instead.
    /// </summary>
    private bool mSetDelay;
    /// <summary>
    /// Holds a snapshot of one transform's local position, Euler rotation and local scale for the
    /// stored pose.
    /// </summary>
    private class TRS
    {
        public Vector3 translate;
        public Vector3 rotate;
        public Vector3 scale;

        public static TRS Compose(Transform t)
        {
            var value = new TRS();
            value.translate = t.localPosition;
            value.rotate = t.localEulerAngles;
            value.scale = t.localScale;
            return value;
        }

        /// <summary>
        /// Writes a snapshot back onto the same transform. Euler values read from localEulerAngles
        /// may differ numerically from what was authored but give the same rotation.
        /// </summary>
        public static void Decompose(Transform t, TRS trs)
        {
            t.localPosition = trs.translate;
            t.localEulerAngles = trs.rotate;
            t.localScale = trs.scale;
        }
    }
    
    private GameObject DollRoot
    {
        get
        {
            // The result is cached once found. While the lookup returns null, it is retried on
            // every access, and callers receive the null.
            if (_dollroot == null) _dollroot = cGameObjectUtl.FindInChildren(gameObject, "/Y");
            return _dollroot;
        }
    }
    private GameObject _dollroot;

    private GameObject SwingRoot
    {
        get
        {
            return mSwingRoot;
        }
    }

    private PhysicMaterial PhysicsMaterial
    {
        get
        {
            // Loaded from Resources on first use and shared by every box and capsule collider this
            // class adds.
            if (_material == null) _material = Resources.Load("Materials/Character/_physic_material") as PhysicMaterial;
            return _material;
        }
    }
    private PhysicMaterial _material;


    /// <summary>Clean up</summary>
    private void Clean()
    {
        // Terminate runs before the references are cleared so it can still reach the components
        // and the swing root. Its return value is stored in mSetDelay, which Initialize checks
        // before calling Setting.
        mSetDelay = Terminate();
        mSwingRoot = null;
        mComponents = null;
        mPhysics = null;
        mBody = null;
        mArms = null;
        mLegs = null;
        mHair = null;
        mAcce1 = null;
        mAcce2 = null;
        mBust = null;
        // With every cache at zero, each slot reads as using doll data until Initialize fills the
        // caches again.
        mCacheBody = 0;
        mCacheArms = 0;
        mCacheLegs = 0;
        mCacheHair = 0;
        mCacheAcce1 = 0;
        mCacheAcce2 = 0;
    }

    /// <summary>Remove the added components and the swing root</summary>
    private bool Terminate()
    {
        var value = false;

        mPhysics = null;

        if (mComponents != null) {
            // Joints are destroyed in a first pass because Unity will not destroy a Rigidbody
            // while a CharacterJoint on the same object still needs it. Without this pass, the
            // second loop could fail on those rigidbodies.
            for (int i = 0; mComponents.Count > i; ++i) {
                if (mComponents[i] != null &&
                    mComponents[i] is CharacterJoint) {
                    DestroyImmediate(mComponents[i]);
                    mComponents[i] = null;
                }
            }
            for (int i = 0; mComponents.Count > i; ++i) {
                if (mComponents[i] != null) {
                    // DynamicBone components go through Destroy, which takes effect at the end of
                    // the frame. Every other added component is removed at once with
                    // DestroyImmediate.
                    if (mComponents[i] is DynamicBone) {
                        Destroy(mComponents[i]);
                        mComponents[i] = null;
                    } else {
                        DestroyImmediate(mComponents[i]);
                        mComponents[i] = null;
                    }
                }
            }
            mComponents = null;
            value = true;
        }
        // The swing root and all containers beneath it are destroyed at the end of the frame.
        if (mSwingRoot != null) {
            Destroy(mSwingRoot);
            mSwingRoot = null;
            value = true;
        }
        value = false;
        return value;
    }

    /// <summary>Construction</summary>
    private void Initialize(cCharacter character)
    {
        // A null character returns before Clean, so the current physics stays in place.
        if (character == null) {
            return;
        }

        Clean();

        // Through PhysicsResource, a slot with a nonzero id loads that part's asset and a slot
        // with id 0 loads the doll's own asset. Bust always comes from the doll.
        cAppear cAppear = character.Appear;
        mBody = PhysicsResource(cAppear, "body");
        mArms = PhysicsResource(cAppear, "arms");
        mLegs = PhysicsResource(cAppear, "legs");
        mHair = PhysicsResource(cAppear, "hair");
        mAcce1 = PhysicsResource(cAppear, "acce1");
        mAcce2 = PhysicsResource(cAppear, "acce2");
        mBust = PhysicsResource(cAppear, "bust");
        mCacheBody = cAppear.m_body;
        mCacheArms = cAppear.m_arms;
        mCacheLegs = cAppear.m_legs;
        mCacheHair = cAppear.m_hair;
        mCacheAcce1 = cAppear.m_acce1;
        mCacheAcce2 = cAppear.m_acce2;

        // Runs the build at once unless a delay is pending, in which case LateUpdate performs it.
        if (mSetDelay == false) {
            Setting();
        }
    }

    /// <summary>Mannequin Built</summary>
    private void Initialize(cAppear appear)
    {
        if (appear == null) {
            return;
        }

        Clean();

        // Only slots whose id is 0 receive doll data, and slots wearing a part stay null. For
        // example, with m_body 0 and m_hair 2051, body and bust load doll data and hair adds
        // nothing.
        if (appear.m_body == 0) {
            mBody = PhysicsResourceDoll(appear.m_doll, "body");
        }
        if (appear.m_arms == 0) {
            mArms = PhysicsResourceDoll(appear.m_doll, "arms");
        }
        if (appear.m_legs == 0) {
            mLegs = PhysicsResourceDoll(appear.m_doll, "legs");
        }
        if (appear.m_hair == 0) {
            mHair = PhysicsResourceDoll(appear.m_doll, "hair");
        }
        if (appear.m_acce1 == 0) {
            mAcce1 = PhysicsResourceDoll(appear.m_doll, "acce1");
        }
        if (appear.m_acce2 == 0) {
            mAcce2 = PhysicsResourceDoll(appear.m_doll, "acce2");
        }
        if (appear.m_body == 0) {
            mBust = PhysicsResourceDoll(appear.m_doll, "bust");
        }

        mCacheBody = appear.m_body;
        mCacheArms = appear.m_arms;
        mCacheLegs = appear.m_legs;
        mCacheHair = appear.m_hair;
        mCacheAcce1 = appear.m_acce1;
        mCacheAcce2 = appear.m_acce2;

        // Called before Setting. The first call records the pose and later calls restore it, so
        // fresh components start from the stored pose rather than wherever the old physics left
        // the bones.
        Messaging("FormReset");

        if (mSetDelay == false) {
            Setting();
        }
    }

    /// <summary>Mannequin Built</summary>
    private void Initialize(int parts_id)
    {
        // An id of 0 returns before Clean and leaves the current physics untouched.
        if (parts_id == 0) {
            return;
        }

        Clean();

        // The part's region picks one slot, and every other slot stays cleared, so only this
        // part's physics is built. A region outside the six cases drops the data and caches
        // nothing, yet Setting still runs with an empty list.
        cPhysicsData data = PhysicsResourceParts(parts_id);
        switch (cChrId.GetRegId(parts_id)) {
            case cChrId.REG_PARTSTYPE.BODY:
                {
                    mBody = data;
                    mCacheBody = parts_id;
                }
                break;

            case cChrId.REG_PARTSTYPE.ARMS:
                {
                    mArms = data;
                    mCacheArms = parts_id;
                }
                break;

            case cChrId.REG_PARTSTYPE.LEGS:
                {
                    mLegs = data;
                    mCacheLegs = parts_id;
                }
                break;

            // The HEAD_O region fills the hair slot and its cache.
            case cChrId.REG_PARTSTYPE.HEAD_O:
                {
                    mHair = data;
                    mCacheHair = parts_id;
                }
                break;

            case cChrId.REG_PARTSTYPE.ACCE1_O:
                {
                    mAcce1 = data;
                    mCacheAcce1 = parts_id;
                }
                break;

            case cChrId.REG_PARTSTYPE.ACCE2_O:
                {
                    mAcce2 = data;
                    mCacheAcce2 = parts_id;
                }
                break;
        }

        Messaging("FormReset");

        if (mSetDelay == false) {
            Setting();
        }
    }

#region MonoBehaviour Event

    // 有効
    private void OnEnable()
    {
        // Sends "active", which rebuilds only after a pose has been stored, that is, after some
        // "formreset".
        Messaging("Active");
    }

    // 無効
    private void OnDisable()
    {
        // Sends "deactive", which removes the added components only when a pose has been stored.
        Messaging("Deactive");
    }

    /// <summary>LateUpdate</summary>
    private void LateUpdate()
    {
        // Performs a deferred build once, then clears the flag so later frames skip it.
        if (mSetDelay) {
            Setting();
            mSetDelay = false;
        }
    }

    /// <summary>Terminator</summary>
    private void OnDestroy()
    {
        // Removes the added components and the swing root when this object is destroyed.
        Terminate();
    }

#endregion

    /// <summary>Gimmick Setting</summary>
    private void Setting()
    {
        // Starts a fresh component list and leaves the swing root to be created on demand.
        // Components from an earlier build are not removed here.
        mSwingRoot = null;
        mComponents = new List<Component>();

        // The order of the Add calls fixes the order of slots within each step: body, arms, legs,
        // hair, acce1, acce2, then bust.
        mPhysics = new List<cPhysicsData>();
        mPhysics.Add(mBody);
        mPhysics.Add(mArms);
        mPhysics.Add(mLegs);
        mPhysics.Add(mHair);
        mPhysics.Add(mAcce1);
        mPhysics.Add(mAcce2);
        mPhysics.Add(mBust);
        // Dropping null slots lets SettingForeach read each data asset without checking the slot.
        mPhysics.RemoveAll((obj) => obj == null);

        // The order of the steps matters. Swing containers come first so later lookups can find
        // names under swing_root. Rigidbodies are added before joints so PhysxJointConnect can
        // fetch the connected object's Rigidbody with GetComponent.
        SwingRootSetting();
        ParentConstraintSetting();
        MuneAccessoryOffsetSetting();
        AirExpSetting();
        HairExpSetting();
        SkirtHlegExpSetting();
        SkirtBackExpSetting();
        SkirtFrontExpSetting();
        SkirtSideExpSetting();
        RaceStartExpSetting();
        DynamicBoneSetting();
        ColliderSetting();
        RigidBodySetting();
        JointSetting();
    }
    #region Physics Expression specification

    // Setting Manual

    public void SettingDynamicBoneEnabled(bool on)
    {
        // Enables or disables every DynamicBone recorded in mComponents. It must run after Setting
        // and before Terminate, while the list exists.
        SettingEnabled<DynamicBone>(on);
    }

    void SettingEnabled<T>( bool on ) where T : Component
    {
        // The filter keeps only components that are both a MonoBehaviour and a T, because enabled
        // is a Behaviour property.
        Predicate<Component> isDynamicbone = (mn) => { return mn is MonoBehaviour && mn is T; };
        var bones = mComponents.FindAll( isDynamicbone );
        Component comp;
        foreach( var b in bones ) {
            comp = b as MonoBehaviour;
            ( comp as MonoBehaviour ).enabled = on;
        }
    }

    /// <summary>
    /// Adds a new T to the target and records it in mComponents, so Terminate and Messaging can
    /// find it later.
    /// </summary>
    private T SettingData<T>(GameObject target, object resource) where T : Component
    {
        var value = target.AddComponent<T>();
        mComponents.Add(value);
        return value;
    }

    /// <summary>
    /// Maps the member key to the matching array on each slot's data and calls the action for each
    /// non-null entry. An unknown key leaves arrays null, and it is skipped like an empty array.
    /// The foreach casts each entry to T, so T must match the element type of the chosen array.
    /// </summary>
    private void SettingForeach<T>(string member, Action<T> each)
    {
        foreach (cPhysicsData data in mPhysics) {
            Array arrays = null;
            switch (member) {
            case "swingroot"                    : arrays = data.swingroot;                      break;
            case "collider"                     : arrays = data.physx.collider;                 break;
            case "rigidbody"                    : arrays = data.physx.rigidbody;                break;
            case "joint"                        : arrays = data.physx.joint;                    break;
            case "parentConstraint"             : arrays = data.expression.parentConstraint;    break;
            case "muneAccessoryOffset"          : arrays = data.expression.muneAccessoryOffset; break;
            case "airExpression"                : arrays = data.expression.airExpression;       break;
            case "hairExpression"               : arrays = data.expression.hairExpression;      break;
            case "skirtHlegExpression"          : arrays = data.expression.skirtHlegExpression; break;
            case "skirtBackExpression"          : arrays = data.expression.skirtBackExpression; break;
            case "skirtFrontExpression"         : arrays = data.expression.skirtFrontExpression;break;
            case "skirtSideExpression"          : arrays = data.expression.skirtSideExpression; break;
            case "raceStartExpression"          : arrays = data.expression.raceStartExpression; break;
            case "bonerootmenu"                 : arrays = data.dynamicbonemenu.boneroot;       break;
            case "colliderrootmenu"             : arrays = data.dynamicbonemenu.colliderroot;   break;
            case "bonerootrace"                 : arrays = data.dynamicbonerace.boneroot;       break;
            case "colliderrootrace"             : arrays = data.dynamicbonerace.colliderroot;   break;
            }
            if (IsNullOrEmpty(arrays)) {
                continue;
            }
            foreach (T item in arrays) {
                if (item != null) {
                    each(item);
                } else {
                    // A null entry is logged with the member key and skipped, and the remaining
                    // entries are still processed.
                    Debug.LogError("physics setting error " + member);
                }
            }
        }
    }

    private void SwingRootSetting()
    {
        SettingForeach<cPhysicsData.SwingRoot>("swingroot", (it) => {
            // The shared root is created on the first entry found in any slot and is parented
            // under this object.
            if (mSwingRoot == null) {
                mSwingRoot = new GameObject("swing_root");
                mSwingRoot.transform.parent = gameObject.transform;
            }

            // Each entry becomes an empty container with its stored local position, rotation and
            // scale. Later steps find it by name through FindTarget.
            GameObject containor = new GameObject (it.name);
            containor.transform.parent = mSwingRoot.transform;
            containor.transform.localPosition = it.position;
            containor.transform.localEulerAngles = it.rotate;
            containor.transform.localScale = it.scale;
        });
    }

    private void ColliderSetting()
    {
        SettingForeach<cPhysicsData.Physx.Collider>("collider", (it) => {
            GameObject target = FindTarget(it.name, "Collider");
            if (target == null) {
                return;
            }
            // Each box entry adds its own BoxCollider, so one target can carry several colliders.
            if (!IsNullOrEmpty(it.box)) {
                foreach (var value in it.box) {
                    BoxCollider setData = SettingData<BoxCollider>(target, value);
                    setData.material = PhysicsMaterial;
                    setData.center = value.center;
                    setData.size = value.size;
                }
            }
            // For a target named "breast", only box entries are used and capsule entries are
            // skipped.
            if (it.name != "breast") {
                if (!IsNullOrEmpty(it.capsule)) {
                    foreach (var value in it.capsule) {
                        CapsuleCollider setData = SettingData<CapsuleCollider>(target, value);
                        setData.material = PhysicsMaterial;
                        setData.center = value.center;
                        setData.height = value.height;
                        setData.radius = value.radius;
                        // The axis value is cast for CapsuleCollider.direction, which Unity reads
                        // as 0 = X, 1 = Y and 2 = Z.
                        setData.direction = (int)value.axis;
                    }
                }
            }
        });
    }

    private void RigidBodySetting()
    {
        SettingForeach<cPhysicsData.Physx.RigidBody>("rigidbody", (it) => {
            GameObject target = FindTarget(it.name, "Rigidbody");
            if (target == null) {
                return;
            }
            Rigidbody setData = SettingData<Rigidbody>(target, it);
            setData.mass = it.mass;
            setData.drag = it.drag;
            setData.angularDrag = it.angularDrag;
            setData.useGravity = it.useGravity;
            setData.isKinematic = it.kinematic;
            setData.interpolation = it.interpolate;
            setData.collisionDetectionMode = it.collisionDetection;
        });
    }

    private void JointSetting()
    {
        SettingForeach<cPhysicsData.Physx.Joint>("joint", (it) => {
            GameObject target = FindTarget(it.name, "Joint");
            if (target == null) {
                return;
            }
            CharacterJoint setData = SettingData<CharacterJoint>(target, it);
            // A missing or empty connect name, or a target without a Rigidbody, yields null, which
            // Unity treats as anchoring the joint to the world.
            setData.connectedBody = PhysxJointConnect(it.connect);
            setData.anchor = it.anchor;
            setData.axis = it.axis;
            setData.swingAxis = it.swingAxis;
            // A missing limit entry becomes a SoftJointLimit with every field at zero.
            setData.lowTwistLimit = PhysxJointLimit(it.lowTwistLimit);
            setData.highTwistLimit = PhysxJointLimit(it.highTwistLimit);
            setData.swing1Limit = PhysxJointLimit(it.swing1Limit);
            setData.swing2Limit = PhysxJointLimit(it.swing2Limit);
        });
    }

    private void ParentConstraintSetting()
    {
        SettingForeach<cPhysicsData.Expression.ParentConstraint>("parentConstraint", (it) => {
            GameObject target = FindTarget(it.name, "ParentConstraint");
            if (target == null) {
                return;
            }
            ParentConstraint setData = SettingData<ParentConstraint>(target, it);
            setData.rootAnime = gameObject.animation;
            // The constraint source is resolved by name and may be null, with a warning. Apply
            // runs after every field has been set.
            setData.constObj = FindTarget(it.constObj, "ParentConstraint::constObj");
            setData.tranXApply = it.transApply.x;
            setData.tranYApply = it.transApply.y;
            setData.tranZApply = it.transApply.z;
            setData.rotApply = it.rotApply;
            setData.Apply();
        });
    }

    private void MuneAccessoryOffsetSetting()
    {
        SettingForeach<cPhysicsData.Expression.MuneAccessoryOffset>("muneAccessoryOffset", (it) => {
            GameObject target = FindTarget(it.name, "MuneAccessoryOffset");
            if(target == null) {
                return;
            }
            // Three offset sets are filled: small, middle and big. The data's "large" fields feed
            // big.
            MuneAccessoryOffset setData = SettingData<MuneAccessoryOffset>(target, it);
            setData.small = new MuneAccessoryOffset.OffsetValue();
            setData.small.TranX = it.smallTrans.x;
            setData.small.TranY = it.smallTrans.y;
            setData.small.TranZ = it.smallTrans.z;
            setData.small.RotX = it.smallRot.x;
            setData.small.RotY = it.smallRot.y;
            setData.small.RotZ = it.smallRot.z;
            setData.middle = new MuneAccessoryOffset.OffsetValue();
            setData.middle.TranX = it.middleTrans.x;
            setData.middle.TranY = it.middleTrans.y;
            setData.middle.TranZ = it.middleTrans.z;
            setData.middle.RotX = it.middleRot.x;
            setData.middle.RotY = it.middleRot.y;
            setData.middle.RotZ = it.middleRot.z;
            setData.big = new MuneAccessoryOffset.OffsetValue();
            setData.big.TranX = it.largeTrans.x;
            setData.big.TranY = it.largeTrans.y;
            setData.big.TranZ = it.largeTrans.z;
            setData.big.RotX = it.largeRot.x;
            setData.big.RotY = it.largeRot.y;
            setData.big.RotZ = it.largeRot.z;
            setData.updatePos = it.updatePos;
            setData.updateRot = it.updateRot;
            setData.updatePosLR = it.updatePosLR;
            setData.Apply();
        });
    }

    private void AirExpSetting()
    {
        SettingForeach<cPhysicsData.Expression.AirExp>("airExpression", (it) => {
            GameObject target = FindTarget(it.name, "AirExpression");
            if (target == null) {
                return;
            }
            Air setData = SettingData<Air>(target, it);
            // The doll root is passed as yObj. When joints are listed, the array matches their
            // count, and names that are not found leave null entries with a warning.
            setData.yObj = DollRoot;
            setData.mass = it.mass;
            setData.velocityZ = it.velocityZ;
            if (!IsNullOrEmpty(it.joints)) {
                setData.joints = new GameObject[it.joints.Length];
                for (int index = 0; it.joints.Length > index; ++index) {
                    setData.joints[index] = FindTarget(it.joints[index], "AirExpression::Joints");
                }
            }
        });
    }

    private void HairExpSetting()
    {
        SettingForeach<cPhysicsData.Expression.HairExp>("hairExpression", (it) => {
            GameObject target = FindTarget(it.name, "HairExpression");
            if (target == null) {
                return;
            }
            HairExpression setData = SettingData<HairExpression>(target, it);
            // The doll root is passed as root, and the hair rotation parameters are copied into a
            // fresh hairParam.
            setData.root = DollRoot;
            setData.rotOffset = it.rotOffset;
            setData.rotSetting = new HairExpression.hairParam();
            setData.rotSetting.axis = it.axis;
            setData.rotSetting.swingInvert = it.swingInvert;
            setData.rotSetting.lockSwing1 = it.lockSwing1;
            setData.rotSetting.lockSwing2 = it.lockSwing2;
            setData.rotSetting.ApplyTwist1 = it.applyTwist1;
            setData.rotSetting.ApplyTwist2 = it.applyTwist2;
            setData.rotSetting.twistApply = it.twistApply;
        });
    }

    private void SkirtHlegExpSetting()
    {
        SettingForeach<cPhysicsData.Expression.SkirtHlegExp>("skirtHlegExpression", (it) => {
            GameObject target = FindTarget(it.name, "SkirtHlegExpression");
            if (target == null) {
                return;
            }
            SkirtHlegExpression setData = SettingData<SkirtHlegExpression>(target, it);
            // Only the leg name is handed over. The component itself resolves it.
            setData.hlegName = it.hleg;
        });
    }

    private void SkirtBackExpSetting()
    {
        SettingForeach<cPhysicsData.Expression.SkirtBackExp>("skirtBackExpression", (it) => {
            GameObject target = FindTarget(it.name, "SkirtBackExpression");
            if (target == null) {
                return;
            }
            SkirtBackExpression setData = SettingData<SkirtBackExpression>(target, it);
            setData.apply = it.apply;
        });
    }

    private void SkirtFrontExpSetting()
    {
        SettingForeach<cPhysicsData.Expression.SkirtFrontExp>("skirtFrontExpression", (it) => {
            GameObject target = FindTarget(it.name, "SkirtFrontExpression");
            if (target == null) {
                return;
            }
            SkirtFrontExpression setData = SettingData<SkirtFrontExpression>(target, it);
            setData.applyY = it.applyY;
            setData.applyZ = it.applyZ;
        });
    }

    private void SkirtSideExpSetting()
    {
        SettingForeach<cPhysicsData.Expression.SkirtSideExp>("skirtSideExpression", (it) => {
            GameObject target = FindTarget(it.name, "SkirtSideExpression");
            if (target == null) {
                return;
            }
            SkirtSideExpression setData = SettingData<SkirtSideExpression>(target, it);
            setData.apply = it.apply;
            setData.hlegName = it.hlegName;
        });
    }

    private void RaceStartExpSetting()
    {
        SettingForeach<cPhysicsData.Expression.RaceStartExp>("raceStartExpression", (it) => {
            GameObject target = FindTarget(it.name, "raceStartExpression");
            if (target == null) {
                return;
            }
            RaceStartExpression setData = SettingData<RaceStartExpression>(target, it);
            // Only the replacement joint's high twist limit is set here. Messaging switches the
            // replacement on "raceready" and off on "racestart".
            setData.replaceJoint.highTwistLimit = PhysxJointLimit(it.replaceJoint.highTwistLimit);
        });
    }

    private void DynamicBoneSetting()
    {
        List<DynamicBoneCollider> DynamicboneColliders = new List<DynamicBoneCollider>();

        // A scene named "menu" selects the menu sets, and any other scene selects the race sets.
        // For example, colStr becomes "colliderrootmenu" in the menu and "colliderrootrace"
        // elsewhere.
        string currentScene = ( Application.loadedLevelName == "menu" ) ? "menu" : "race";
        string colStr = "colliderroot" + currentScene;
        // Colliders are built first so each bone below can look them up by name.
        SettingForeach<cPhysicsData.DynamicBone.ColliderRoot>(colStr, (it) =>
            {
                GameObject target = FindTarget( it.name, colStr );
                if ( target == null ) {
                    return;
                }
                DynamicBoneCollider setData = SettingData<DynamicBoneCollider>( target, it );
                setData.m_Center          = it.center;
                setData.m_Radius          = it.radius;
                setData.m_Height          = it.height;
                setData.m_Direction       = it.direction;
                setData.m_Bound           = it.bound;

                // The list is local to this call, so a bone can only use colliders created in the
                // same build.
                DynamicboneColliders.Add( setData );
            } );

        string boneStr = "boneroot" + currentScene;
        SettingForeach<cPhysicsData.DynamicBone.BoneRoot>(boneStr, (it) =>
            {
                // The DynamicBone is added to this object rather than to the target. The target
                // only supplies m_Root, which stays null when the name is not found.
                DynamicBone setData = SettingData<DynamicBone>( gameObject, it );
                GameObject target = FindTarget( it.name, boneStr );
                if ( target != null ) {
                    setData.m_Root                = target.transform;
                } else {
                    setData.m_Root = null;
                }

                setData.m_UpdateRate      = it.frame;
                setData.m_Damping         = it.damping;
                setData.m_DampingDistrib  = it.dampingDistrib;
                setData.m_Elasticity      = it.elasticity;
                setData.m_ElasticityDistrib = it.elasticityDistrib;
                setData.m_Stiffness       = it.stiffness;
                setData.m_StiffnessDistrib = it.stiffnessDistrib;
                setData.m_Inert           = it.inert;
                setData.m_InertDistrib    = it.inertDistrib;
                setData.m_Radius          = it.radius;
                setData.m_RadiusDistrib   = it.radiusDistrib;
                setData.m_EndLength       = it.endLength;
                setData.m_EndOffset       = it.endOffset;
                setData.m_Gravity         = it.gravity;
                setData.m_Force           = it.force;
                foreach( var colName in it.colliderList ) {
                    // Component.name returns the owning object's name, so every collider on an
                    // object with that name is added. Names that match nothing are skipped
                    // silently.
                    List<DynamicBoneCollider> find = DynamicboneColliders.FindAll( ( mn ) => { return mn.name == colName; } );
                    if ( find.Count == 0 ) {
                        continue;
                    }
                    setData.m_Colliders.AddRange( find );
                }
                foreach( var exName in it.exclusionList ) {
                    // Each exclusion is resolved by name, and names that are not found are warned
                    // about and skipped.
                    target = FindTarget( exName, boneStr + "::exclusionList" );
                    if ( target == null ) {
                        continue;
                    }
                    setData.m_Exclusions.Add( target.transform );
                }
            } );
    }

    #endregion

#region Check the changes in the editor of the time

    /// <summary>
    /// Calls to these three methods are kept only when the MODIFY_MODE symbol is defined.
    /// </summary>
    [Conditional("MODIFY_MODE")]
    private void EditorStart()
    {
    }

    [Conditional("MODIFY_MODE")]
    private void EditorUpdate()
    {
    }

    [Conditional("MODIFY_MODE")]
    private void EditorEntry(Component component, object field)
    {
    }

#endregion

    /// <summary> The exchange part is is it to target</summary>
    private bool IsModify(cAppear appear)
    {
        // Detects only a slot switching between 0 and a nonzero id. For example, a cached body of
        // 0 with a new m_body of 301 returns true, while 301 changing to 302 returns false, so
        // Rebuild does nothing. Bust is not compared.
        if (appear == null) {
            return false;
        }
        if ((mCacheBody == 0 && appear.m_body != 0) || (mCacheBody != 0 && appear.m_body == 0)) {
            return true;
        }
        if ((mCacheArms == 0 && appear.m_arms != 0) || (mCacheArms != 0 && appear.m_arms == 0)) {
            return true;
        }
        if ((mCacheLegs == 0 && appear.m_legs != 0) || (mCacheLegs != 0 && appear.m_legs == 0)) {
            return true;
        }
        if ((mCacheHair == 0 && appear.m_hair != 0) || (mCacheHair != 0 && appear.m_hair == 0)) {
            return true;
        }
        if ((mCacheAcce1 == 0 && appear.m_acce1 != 0) || (mCacheAcce1 != 0 && appear.m_acce1 == 0)) {
            return true;
        }
        if ((mCacheAcce2 == 0 && appear.m_acce2 != 0) || (mCacheAcce2 != 0 && appear.m_acce2 == 0)) {
            return true;
        }
        return false;
    }

    /// <summary>Whether an array was created it NullOrEmpty and it is empty</summary>
    private bool IsNullOrEmpty(Array item)
    {
        // A null array and a zero-length array both count as empty.
        return item == null || item.Length == 0;
    }

    /// <summary>Seek</summary>
    private GameObject FindTarget(string objectname, object tag)
    {
        // An empty or null name returns null without a warning, so optional names such as a
        // missing connect pass quietly.
        if (string.IsNullOrEmpty(objectname)) {
            return null;
        }
        // The doll root is searched before the swing root, so when a name exists in both, the
        // doll's object wins.
        GameObject value = cGameObjectUtl.FindInChildren(DollRoot, objectname);
        if (value != null) {
            return value;
        }
        if (mSwingRoot != null) {
            value = cGameObjectUtl.FindInChildren(mSwingRoot, objectname);
            if (value != null) {
                return value;
            }
        }
        // The tag only labels the warning, and a null tag leaves the label empty.
        var tagString = (tag != null) ? "[" + tag.ToString() + "]" : string.Empty;
        Debug.LogWarning("Physics Expression : " + tagString + " Target Name Not Found!! " + objectname);
        return null;
    }

    /// <summary>To store the current posture</summary>
    private void StoreFormRecursive(Transform t)
    {
        // Existing entries are kept, so the first pose recorded for a transform is never
        // overwritten. The recursion covers the whole subtree.
        if (!mForm.ContainsKey(t)) {
            mForm.Add(t, TRS.Compose(t));
        }
        if (t.childCount > 0) {
            foreach (Transform it in t) {
                StoreFormRecursive(it);
            }
        }
    }
    #region SoftJointLimit convert

    /// <summary>
    /// Converts a data limit into Unity's SoftJointLimit, giving every field a zero value when the
    /// entry is null.
    /// </summary>
    private SoftJointLimit PhysxJointLimit(cPhysicsData.Physx.Joint.JointLimit joint)
    {
        var softjoint = new SoftJointLimit();
        if (joint != null) {
            softjoint.limit = joint.limit;
            softjoint.bounciness = joint.bounciness;
            softjoint.spring = joint.spring;
            softjoint.damper = joint.damper;
        } else {
            softjoint.limit = 0.0f;
            softjoint.bounciness = 0.0f;
            softjoint.spring = 0.0f;
            softjoint.damper = 0.0f;
        }
        return softjoint;
    }
    /// <summary>
    /// The reverse conversion copies the four fields of a SoftJointLimit into a new data limit.
    /// </summary>
    private cPhysicsData.Physx.Joint.JointLimit PhysxJointLimit(SoftJointLimit softjoint)
    {
        var joint = new cPhysicsData.Physx.Joint.JointLimit();
        joint.limit = softjoint.limit;
        joint.bounciness = softjoint.bounciness;
        joint.spring = softjoint.spring;
        joint.damper = softjoint.damper;
        return joint;
    }
    #endregion

    /// <summary>Physx : Joint.CONNECT</summary>
    private Rigidbody PhysxJointConnect(string connect)
    {
        var value = FindTarget(connect, "Joint::Connect");
        if (value != null) {
            return value.GetComponent<Rigidbody>();
        }

        return null;
    }

    /// <summary>Exchange part</summary>
    private cPhysicsData PhysicsResourceDoll(int nDollId, string sPartsType)
    {
        if (string.IsNullOrEmpty(sPartsType)) {
            return null;
        }

        // While the "X_PHYSICS" maintenance switch is on, bust physics is never loaded.
        bool _isPhysics = SingletonFactory<FunctionSwitchInfo>.getInstance(false).isMaintenance("X_PHYSICS");
        if (_isPhysics && sPartsType == "bust") {
            // 豊かマイがグロついて見れないことがある対策。該当部位のphysicsを使わないようにする。
            return null;
        }
        var factory = new FactoryAssetFromAssetBundle<cPhysicsData>();

        // The id is zero-padded to five digits. For example, doll 12 in slot "hair" gives partsKey
        // "00012" and asset "phs_hair_00012". Longer ids are left as they are.
        string partsKey = nDollId.ToString().PadLeft(5, '0');
        string bundleName = cFilename.MakeBundleName_Doll(nDollId);
        string assetName = "phs_" + sPartsType + "_" + partsKey;
        return factory.load( bundleName, assetName );
    }

    /// <summary>Exchange parts</summary>
    private cPhysicsData PhysicsResourceParts(int nPartsId)
    {
        // An id of 0 means doll data, which PhysicsResourceDoll loads, so no part asset is looked
        // for.
        if (nPartsId == 0) {
            return null;
        }
        var factory = new FactoryAssetFromAssetBundle<cPhysicsData>();

        string partsKey = cChrId.GetHeadKey(nPartsId);
        string bundleName = cFilename.MakeBundleName_Dress(nPartsId);
        // The bundle name comes from the dress bundle naming and the asset name from the part's
        // directory key.
        string assetName = "phs_" + cChrId.GetDirKey(nPartsId);
        Debug.Log("--- bundle {0} : {1}", bundleName, assetName);
        return factory.load( bundleName, assetName );
    }

    /// <summary>Exchange part</summary>
    private cPhysicsData PhysicsResource(cAppear cAppear, string sPartsType)
    {
        // The default of -1 makes an unknown slot type return null, and negative ids also return
        // null. For example, m_arms 0 loads the doll's "arms" asset, m_arms 4102 loads that part's
        // asset, and "bust" always resolves to the doll.
        int nPartsId = -1;
        switch (sPartsType) {
            case "body"     : nPartsId = cAppear.m_body;    break;
            case "arms"     : nPartsId = cAppear.m_arms;    break;
            case "legs"     : nPartsId = cAppear.m_legs;    break;
            case "hair"     : nPartsId = cAppear.m_hair;    break;
            case "acce1"    : nPartsId = cAppear.m_acce1;   break;
            case "acce2"    : nPartsId = cAppear.m_acce2;   break;
            case "bust"     : nPartsId = 0;                 break;
        }
        if (nPartsId >= 0) {
            if (nPartsId == 0) {
                return PhysicsResourceDoll(cAppear.m_doll, sPartsType);
            } else {
                return PhysicsResourceParts(nPartsId);
            }
        }
        return null;
    }

    /// <summary>Character built</summary>
    public void Build(cCharacter character)
    {
        // This path does not send "formreset", so no pose is recorded or restored here.
        Initialize(character);
    }
    /// <summary>Mannequin Built (Do not use the 3D data)</summary>
    public void Build(cMannequin mannequin)
    {
        // A null mannequin is ignored, and the current physics stays in place.
        if (mannequin == null) {
            return;
        }
        Initialize(mannequin.Appear);
    }
    /// <summary>Mannequin Built (Do not use the 3D data)</summary>
    public void Build(int parts_id)
    {
        Initialize(parts_id);
    }
    /// <summary>Exchange part</summary>
    public void Rebuild(cAppear appear)
    {
        // Rebuilds only when some slot switched between 0 and a part id, as judged by IsModify.
        if (IsModify(appear) == false) {
            return;
        }
        Initialize(appear);
    }
    /// <summary>Notification</summary>
    public void Messaging(string message)
    {
        // Lowercasing lets "FormReset" and "formreset" match alike. The message must not be null,
        // and unmatched messages do nothing.
        message = message.ToLower();

        if (message == "raceready") {
            // Pre-race
            if (mComponents == null) {
                return;
            }
            foreach (var it in mComponents) {
                if (it != null && it is RaceStartExpression) {
                    var expression = it as RaceStartExpression;
                    expression.Replace(true);
                }
            }
        }
        else if (message == "racestart") {
            // Start
            if (mComponents == null) {
                // At the start, every RaceStartExpression is told to stop using its replacement
                // joint.
                return;
            }
            foreach (var it in mComponents) {
                if (it != null && it is RaceStartExpression) {
                    var expression = it as RaceStartExpression;
                    expression.Replace(false);
                }
            }
        }
        else if (message == "formreset") {
            // Restored the latest in animation
            if (mForm == null) {
                mForm = new Dictionary<Transform, TRS>();
                if (DollRoot != null) {
                    StoreFormRecursive(DollRoot.transform);
                }
            } else if (mForm.Count > 0) {
                foreach (var it in mForm) {
                    TRS.Decompose(it.Key, it.Value);
                }
            }
        }
        else if (message == "active") {
            // Setup
            if (mForm != null) {
                if (mForm.Count > 0) {
                    foreach (var it in mForm) {
                        TRS.Decompose(it.Key, it.Value);
                    }
                }
                Setting();
            }
        }
        else if (message == "deactive") {
            // Cancellation
            if (mForm != null) {
                Terminate();
            }
        }
    }
}
