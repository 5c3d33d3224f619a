/*
 * Defines a ScriptableObject asset that holds per-model physics settings as plain serialized data:
 * swing root bone adjustments, PhysX colliders, rigidbodies and joints, expression parameters, and
 * two Dynamic Bone parameter sets. Every nested class is marked [System.Serializable], so Unity
 * stores it inline inside the asset. Entries refer to bones and joints by name strings, not by
 * object references. The class has no methods; field initializers set the starting values each new
 * entry gets when it is constructed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物理演算データを格納するScriptable Object
/// </summary>
[System.Serializable]
public class cPhysicsData : ScriptableObject
{
    /// <summary>
    /// SwingRootボーンの調整用
    /// </summary>
    [System.Serializable]
    public class SwingRoot
    {
        public string name;
        public Vector3 position;
        /// <summary>
        /// rotate is stored as a Vector3 triple rather than a Quaternion, and none of the three
        /// vectors is checked or normalized.
        /// </summary>
        public Vector3 rotate;
        public Vector3 scale;
    }

    /// <summary>
    /// Groups the PhysX setup into three separate arrays (colliders, rigidbodies and joints), each
    /// entry identified by its own name string.
    /// </summary>
    [System.Serializable]
    public class Physx
    {
        [System.Serializable]
        public class Collider
        {
            [System.Serializable]
            public class Box
            {
                public Vector3 center;
                public Vector3 size;
            }
            [System.Serializable]
            public class Capsule
            {
                public Vector3 center;
                public float radius;
                public float height;
                /// <summary>
                /// The explicit values 0, 1 and 2 keep X, Y and Z in that order, so the enum
                /// converts to and from a plain integer axis index.
                /// </summary>
                public enum Axis
                {
                    Xaxis = 0, Yaxis = 1, Zaxis = 2,
                }
                public Axis axis;
            }

            public string name;
            /// <summary>
            /// The box and capsule arrays are independent, so one named collider entry can list any
            /// number of each, including none.
            /// </summary>
            public Box[] box;
            public Capsule[] capsule;
        }
        [System.Serializable]
        public class RigidBody
        {
            public string name;
            public float mass;
            public float drag;
            /// <summary>
            /// angularDrag starts at 0.05 and useGravity at true, while mass, drag and kinematic
            /// start at zero or false.
            /// </summary>
            public float angularDrag = 0.05f;
            public bool kinematic;
            public bool useGravity = true;
            /// <summary>
            /// These fields use Unity's own RigidbodyInterpolation and CollisionDetectionMode
            /// enums, so they have the same types as the matching Rigidbody properties.
            /// </summary>
            public RigidbodyInterpolation interpolate;
            public CollisionDetectionMode collisionDetection;
        }
        [System.Serializable]
        public class Joint
        {
            [System.Serializable]
            public class JointLimit
            {
                public float limit;
                public float bounciness;
                public float spring;
                public float damper;

                /// <summary>
                /// Declaring the four-argument constructor removes the implicit parameterless one,
                /// so this one keeps new JointLimit() available; it sets all four values to zero,
                /// which float fields already are by default.
                /// </summary>
                public JointLimit()
                {
                    this.limit = this.bounciness = this.spring = this.damper = 0;
                }
                /// <summary>
                /// Arguments are limit, bounciness, spring and damper in that order; for example,
                /// (70, 0, 0, 0) gives a limit of 70 with the other three at zero.
                /// </summary>
                public JointLimit(float l, float b, float s, float d)
                {
                    this.limit = l; this.bounciness = b; this.spring = s; this.damper = d;
                }
            }

            public string name;
            /// <summary>
            /// connect is a name string, like name, not a reference to another object.
            /// </summary>
            public string connect;
            public Vector3 anchor;
            /// <summary>
            /// New joints start with the axis along +X and the swing axis along +Y.
            /// </summary>
            public Vector3 axis = new Vector3(1, 0, 0);
            public Vector3 swingAxis = new Vector3(0, 1, 0);
            /// <summary>
            /// Default limits are a low twist of -20, a high twist of 70, swing1 of 40 and swing2
            /// of 0. The initializers run per instance, so each joint gets its own JointLimit
            /// objects rather than shared ones.
            /// </summary>
            public JointLimit lowTwistLimit = new JointLimit(-20, 0, 0, 0);
            public JointLimit highTwistLimit = new JointLimit(70, 0, 0, 0);
            public JointLimit swing1Limit = new JointLimit(40, 0, 0, 0);
            public JointLimit swing2Limit = new JointLimit(0, 0, 0, 0);
        }

        public Collider[] collider;
        public RigidBody[] rigidbody;
        public Joint[] joint;
    }

    /// <summary>
    /// Holds one array per expression kind; each element names its target bone or joint by string.
    /// </summary>
    [System.Serializable]
    public class Expression
    {
        /// <summary>
        /// 親子制約のデータ
        /// </summary>
        [System.Serializable]
        public class ParentConstraint
        {
            public string name;             // 制約を受けるボーンの名前
            public string constObj;         // 制約対象のボーン名
            /// <summary>
            /// transApply defaults to (1, 1, 1) and rotApply to 1 on a new instance.
            /// </summary>
            public Vector3 transApply = Vector3.one;
            public float rotApply = 1;
        }
        /// <summary>
        /// 胸部付着物のオフセットデータ
        /// </summary>
        [System.Serializable]
        public class MuneAccessoryOffset
        {
            public string name;             // 対象のボーンの名前
            /// <summary>
            /// Three translation and rotation offset pairs are stored, one each for small, middle
            /// and large, with three independent bool flags beside them.
            /// </summary>
            public Vector3 smallTrans, smallRot;
            public Vector3 middleTrans, middleRot;
            public Vector3 largeTrans, largeRot;
            public bool updatePos, updateRot, updatePosLR;
        }

        /// <summary>
        /// Air系の表現データ
        /// </summary>
        [System.Serializable]
        public class AirExp
        {
            public string name;             // 名前
            /// <summary>
            /// joints holds several joint names, unlike the other expression entries, which each
            /// name a single target.
            /// </summary>
            public string[] joints;         // 対象のジョイント名
            public float mass = 1.5f;       // 質量
            public float velocityZ = -55;   // Z方向の速度
        }

        /// <summary>
        /// Hair系の表現データ
        /// </summary>
        [System.Serializable]
        public class HairExp
        {
            public string name;                             // 対象のジョイント名
            public Vector3 rotOffset;
            public HairExpression.RotateAxis axis;
            public bool swingInvert;                        // 回転方向の逆転
            public bool lockSwing1, lockSwing2;             // Swingのロック
            public bool applyTwist1, applyTwist2;           // Twistの適用
            /// <summary>
            /// twistApply starts at 0.6. The apply fields of SkirtSideExp and SkirtBackExp share
            /// that default, while SkirtFrontExp starts at 0.56 for Z and 0.17 for Y.
            /// </summary>
            public float twistApply = 0.6f;                 // Twistの適用率
        }

        /// <summary>
        /// Skirt Hleg系の表現データ
        /// </summary>
        [System.Serializable]
        public class SkirtHlegExp
        {
            public string name;                             // 対象のジョイント名
            public SkirtHlegExpression.HLegNameEnum hleg;   // HLeg名
        }

        /// <summary>
        /// SkirtSide系の表現データ
        /// </summary>
        [System.Serializable]
        public class SkirtSideExp
        {
            public string name;                                 // 対象のジョイント名
            public SkirtSideExpression.RotateAxis hlegName;     // 回転軸
            public float apply = 0.6f;
        }

        [System.Serializable]
        public class SkirtBackExp
        {
            public string name;                             // 対象のジョイント名
            public float apply = 0.6f;
        }

        [System.Serializable]
        public class SkirtFrontExp
        {
            public string name;                             // 対象のジョイント名
            public float applyZ = 0.56f;
            public float applyY = 0.17f;
        }


        /// <summary>
        /// レース開始時の表現データ
        /// </summary>
        [System.Serializable]
        public class RaceStartExp
        {
            [System.Serializable]
            public class ReplaceJoint
            {
                /// <summary>
                /// Carries only a high twist limit. The constructor sets it to 70 with zero
                /// bounciness, spring and damper, the same value Joint.highTwistLimit starts with.
                /// </summary>
                public Physx.Joint.JointLimit highTwistLimit;
                public ReplaceJoint()
                {
                    this.highTwistLimit = new Physx.Joint.JointLimit(70, 0, 0, 0);
                }
            }

            public string name;         // 対象のジョイント名
            public ReplaceJoint replaceJoint;
        }

        public ParentConstraint[] parentConstraint;
        public MuneAccessoryOffset[] muneAccessoryOffset;
        public AirExp[] airExpression;
        public HairExp[] hairExpression;
        public SkirtHlegExp[] skirtHlegExpression;      // スカートの表現データ配列(H脚パーツ用)
        public SkirtBackExp[] skirtBackExpression;      // スカートの表現データ配列(背後)
        public SkirtFrontExp[] skirtFrontExpression;    // スカートの表現データ配列(正面)
        public SkirtSideExp[] skirtSideExpression;      // スカートの表現データ配列(横)
        public RaceStartExp[] raceStartExpression;      // レース開始時の表現データ配列
    }

    /// <summary>
    /// This same shape is used for both dynamicbonemenu and dynamicbonerace, so the two parameter
    /// sets are stored and edited separately.
    /// </summary>
    [System.Serializable]
    public class DynamicBone
    {
        [System.Serializable]
        public class BoneRoot
        {
            /// <summary>
            /// 名前
            /// </summary>
            public string name;

            /// <summary>
            /// Update rate
            /// </summary>
            public float frame;

            /// <summary>
            /// Range(0, 1) only limits the Inspector slider; values assigned from code are not
            /// clamped.
            /// </summary>
            [Range(0, 1)]
            public float damping;               // Damping ratio
            /// <summary>
            /// Each of damping, elasticity, stiffness, inert and radius has an AnimationCurve
            /// stored next to it.
            /// </summary>
            public AnimationCurve dampingDistrib;   // Damping distribution
            [Range(0, 1)]
            public float elasticity;            //回帰。どれくらい移動した頂点を戻そうとするか。バネの強さ。
            public AnimationCurve elasticityDistrib; // Elasticity distribution
            [Range(0, 1)]
            public float stiffness;             //柔軟性。
            public AnimationCurve stiffnessDistrib; // Stiffness distribution
            [Range(0, 1)]
            public float inert;                 //慣性。
            public AnimationCurve inertDistrib;     // Inert distribution
            public float radius;                // Radius
            public AnimationCurve radiusDistrib;    // Radius distribution
            public float endLength;             //頂点と子の間に追加ボーンを挟んで揺れるようにできる。0だと追加しない。
            public Vector3 endOffset;           //上記の追加ボーンの位置を補正する。
            public Vector3 gravity;             //重力
            public Vector3 force;               //外力      

            /// <summary>
            /// Both lists hold name strings rather than collider references.
            /// </summary>
            public List<string> colliderList;  // あたり判定
            public List<string> exclusionList; // あたり判定除外
        }
        [System.Serializable]
        public class ColliderRoot
        {
            public string name;             // 名前
            public Vector3 center;          // Center
            public float radius;            // 半径
            public float height;            // 高さ
            public DynamicBoneCollider.Direction direction; // 方向
            public DynamicBoneCollider.Bound bound;         // Bound
        }

        /// <summary>
        /// ボーンのパラメータ
        /// </summary>
        public BoneRoot[] boneroot;     // ボーンのパラメータ

        /// <summary>
        /// あたり判定情報
        /// </summary>
        public ColliderRoot[] colliderroot;     // Dynamic Bonesコライダのパラメータ
    }

    /// <summary>
    /// These section fields are plain serializable class references, so Unity writes each nested
    /// object inline in this asset rather than as a separate asset.
    /// </summary>
    public SwingRoot[] swingroot;           // 振動する動作の対象となるボーン設定
    public Physx physx;                     // Physx設定
    public Expression expression;           // Expressionによる動作設定
    public DynamicBone dynamicbonemenu;     // メニュー画面のDynamicBone設定
    public DynamicBone dynamicbonerace;     // レース画面用のDynamicBone設定
}
