/*
 * Builds a flat ribbon mesh along a spline through the Checkpoint points and gives it to this
 * object's MeshFilter. Editing methods set a dirty flag, and the next Update rebuilds in three
 * steps. updatePositions samples the spline by path length, updateVertices places two edge points
 * around each sample facing the surface type, and updateMesh writes vertices, UVs and triangles.
 * Start must run first, since it fetches the filter and sets the starting arrays.
 */
using UnityEngine;
using System.Collections.Generic;

namespace oblera
{
    [ExecuteInEditMode]
    public class MeshLineRenderer : MonoBehaviour
    {
        /// <summary>
        /// Each segment between two samples has its own quad of four vertices; neighbouring quads
        /// do not share vertices.
        /// </summary>
        const int _PositionVertices = 4;
        const int _PositionAdditiveVertices = 4;
        /// <summary>
        /// Fewest checkpoints, and fewest samples, a line needs.
        /// </summary>
        const int _MeshGeneratemPositions = 2;
        /// <summary>
        /// Two triangles, six indices, per quad.
        /// </summary>
        const int _TriangleVertices = 6;

        private MeshFilter mFilter;
        private Mesh mMesh;

        /// <summary>
        /// Picks the up reference CalcDirectionByType gives LookRotation; NONE uses Unity's default
        /// up, and INVALID reaches the error branch.
        /// </summary>
        public enum TYPE
        {
            SPACEBACK_BASED = 0,
            PERSPECTIVECAMERA_BASED,
            ORTHOGRAPHICCAMERA_BASED,
            LOCALPOSITION_BASED,
            LOCALPOSITIONOUT_BASED,
            WORLDPOSITION_BASED,
            WORLDPOSITIONOUT_BASED,
            NONE,
            INVALID
        }

        [Header("タイプ")]
        public TYPE SurfaceType;
        [SerializeField, Header("メッシュ名")]
        private string mMeshName = "MeshLine";
        [Header("基準点オフセット")]
        public Vector3 Offset = Vector3.zero;
        [Header("太さ")]
        public float Width = 1f;
        [Header("細かさ"), Range(0f, 10f)]
        public float Detail = 1f;

        [Header("チェックポイント")]
        public Vector3[] Checkpoint;

        [Header("UVデータ")]
        public Vector2[] DefaultUV = new Vector2[]
        {
            Vector2.zero,
            Vector2.right,
            Vector2.up,
            Vector2.one
        };

        /// <summary>
        /// One quad's triangles in local numbering (0 start-left, 1 start-right, 2 end-left, 3
        /// end-right); updateMesh adds 4 per segment.
        /// </summary>
        private int[] mTrianglesIndex = new int[]
        {
            1, 0, 2, 2, 3, 1
        };

        private Vector3[] mPositions;
        private Vector3[] mVertices;
        private Vector2[] mUV;

        /// <summary>
        /// Dirty flag set by checkpoint edits and consumed by Update.
        /// </summary>
        private bool isUpdated = false;

        /// <summary>
        /// One-element arrays make the length checks in updateVertices and updateMesh treat the
        /// line as having too few points until the first rebuild.
        /// </summary>
        void Start()
        {
            mFilter = GetComponent<MeshFilter>();
            mMesh = new Mesh();

            mPositions = new Vector3[1];
            mVertices = new Vector3[1];
            mUV = new Vector2[1];

            mMesh.RecalculateNormals();
            mMesh.RecalculateBounds();
            mFilter.sharedMesh = mMesh;
            mFilter.sharedMesh.name = mMeshName;

        }

        void Update()
        {
            // With fewer than two checkpoints the mesh is replaced on every frame, and Clear also
            // empties Checkpoint.
            if (Checkpoint.Length < _MeshGeneratemPositions)
            {
                Clear();
            }

            // Several edits in one frame cost one rebuild, because the flag is only read here.
            if (isUpdated)
            {
                updatePositions();                
                updateVertices();               
                updateMesh();

                isUpdated = false;
            }
        }

        void updatePositions()
        {
            if (Checkpoint.Length < _MeshGeneratemPositions)
            {
                return;
            }

            List<Vector3> tmpPos = new List<Vector3>();

            // Detail is samples per unit of length; Detail 2 gives a sample every 0.5 units.
            // Detail 0 makes interval infinite, which still leaves the one segment below.
            float interval = 1f / Detail;
            Spline CheckpointSpline = new Spline(Checkpoint);
            // total is the straight-line length through the checkpoints, e.g. (0,0,0), (3,0,0),
            // (3,4,0) give 3 + 4 = 7.
            float total = 0f;
            for (int i = 0; i < Checkpoint.Length - 1; i++)
            {
                total += Vector3.Magnitude(Checkpoint[i] - Checkpoint[i + 1]);
            }

            // A total of 3.4 with interval 0.5 gives 6 steps and 7 points. A path shorter than
            // interval still gets one step, its two ends.
            int splineNum = Mathf.Max((int)(total / interval), 1);
            // Samples go from rate 0 at the first end to 1 at the last, evenly split into
            // splineNum steps.
            for (int i = 0; i <= splineNum; i++)
            {
                tmpPos.Add(CheckpointSpline.CalcPosition((float)i / (float)splineNum));
            }
            mPositions = tmpPos.ToArray();
        }

        void updateVertices()
        {
            if (mPositions.Length < _MeshGeneratemPositions)
            {
                return;
            }

            // One quad per segment: n samples give 4 + (n-2)*4 = 4(n-1) vertices, e.g. 7 samples
            // give 24.
            mVertices = new Vector3[_PositionVertices + (mPositions.Length - 2) * _PositionAdditiveVertices];
            mUV = new Vector2[_PositionVertices + (mPositions.Length - 2) * _PositionAdditiveVertices];
            Quaternion[] tmpDirection = new Quaternion[mPositions.Length];
            // The first sample faces the next one and the last copies the one before. Inner
            // samples blend their incoming and outgoing rotations halfway. A sample's rotation is
            // used by both quads that meet at it, so their shared edge coincides.
            for (int i = 0; i < tmpDirection.Length; i++)
            {
                if (i == 0)
                {
                    tmpDirection[i] = CalcDirectionByType(mPositions[i], mPositions[i + 1]);
                }
                else if (i == tmpDirection.Length - 1)
                {
                    tmpDirection[i] = tmpDirection[i - 1];
                }
                else
                {
                    Quaternion tmpDir = CalcDirectionByType(mPositions[i], mPositions[i + 1]);
                    tmpDirection[i] = Quaternion.Lerp(CalcDirectionByType(mPositions[i - 1], mPositions[i]), tmpDir, 0.5f);
                }
            }
            for (int i = 0; i < mPositions.Length - 1; i++)
            {
                // Edges sit Width along the rotation's local x on each side, so the ribbon is
                // 2*Width across.
                mVertices[i * _PositionVertices] 
                    = mPositions[i] + tmpDirection[i] * Vector3.left * Width;
                mVertices[i * _PositionVertices + 1]
                    = mPositions[i] + tmpDirection[i] * Vector3.right * Width;
                mVertices[i * _PositionVertices + 2]
                    = mPositions[i + 1] + tmpDirection[i + 1] * Vector3.left * Width;
                mVertices[i * _PositionVertices + 3]
                    = mPositions[i + 1] + tmpDirection[i + 1] * Vector3.right * Width;
                mUV[i * _PositionVertices] = DefaultUV[0];
                mUV[i * _PositionVertices + 1] = DefaultUV[1];
                mUV[i * _PositionVertices + 2] = DefaultUV[2];
                mUV[i * _PositionVertices + 3] = DefaultUV[3];
            }
        }

        /// <summary>
        /// Returns a rotation whose forward runs from start to end, with up leaning toward the
        /// reference from SurfaceType, so local x lies across the ribbon. Camera cases read
        /// Camera.main on each call. The perspective and local cases turn Offset by the camera's or
        /// this object's rotation, the world cases use Offset as a world point, and the
        /// orthographic case ignores it.
        /// </summary>
        Quaternion CalcDirectionByType(Vector3 start, Vector3 end)
        {
            if (SurfaceType == TYPE.NONE)
            {
                return Quaternion.LookRotation(end - start);
            }
            Vector3 tmp = Vector3.zero;
            switch (SurfaceType)
            {
                case TYPE.SPACEBACK_BASED:
                    tmp = Vector3.back;
                    break;
                case TYPE.PERSPECTIVECAMERA_BASED:
                    Vector3 forCam = Camera.main.transform.position + Camera.main.transform.rotation * Offset - start;
                    tmp = forCam.normalized;
                    break;
                case TYPE.ORTHOGRAPHICCAMERA_BASED:
                    tmp = -Camera.main.transform.forward;
                    break;
                case TYPE.LOCALPOSITION_BASED:
                    Vector3 tmpPos = transform.position + transform.rotation * Offset - start;
                    tmp = tmpPos.normalized;
                    break;
                // The OUT variants point up away from the reference point rather than toward it.
                case TYPE.LOCALPOSITIONOUT_BASED:
                    Vector3 tmpPosOut = start - (transform.position + transform.rotation * Offset);
                    tmp = tmpPosOut.normalized;
                    break;
                case TYPE.WORLDPOSITION_BASED:
                    Vector3 tmpWpos = Offset - start;
                    tmp = tmpWpos.normalized;
                    break;
                case TYPE.WORLDPOSITIONOUT_BASED:
                    Vector3 tmpWposOut = start - Offset;
                    tmp = tmpWposOut.normalized;
                    break;
                default:
                    Debug.LogError("MeshLineRenderer.cs CalcDirectionByType : Undefined surface type detected!");
                    return new Quaternion();
            }
            return Quaternion.LookRotation(end - start, tmp);
        }

        void updateMesh()
        {
            // Returns at once unless the flag is set, so Clear raises it before calling.
            if (!isUpdated)
            {
                return;
            }

            if (mVertices.Length >= _PositionVertices)
            {
                // Segment i uses vertices 4i to 4i+3, e.g. segment 2 gets 9, 8, 10, 10, 11, 9.
                int[] tmpTrianglesIndex
                    = new int[(mPositions.Length - 1) * _TriangleVertices];
                for (int i = 0; i < mPositions.Length - 1; i++)
                {
                    int startIndex = _TriangleVertices * i;
                    for (int j = startIndex; j < startIndex + _TriangleVertices; j++)
                    {
                        tmpTrianglesIndex[j]
                            = i * _PositionVertices + mTrianglesIndex[j - startIndex];
                    }
                }
                // mFilter.mesh is the filter's own mesh instance, so these writes do not touch a
                // mesh asset shared by other objects.
                Mesh tmpMesh = mFilter.mesh;
                // Cleared first: a smaller vertex array is refused while the old triangles still
                // index past it.
                tmpMesh.Clear();
                tmpMesh.vertices = mVertices;
                tmpMesh.uv = mUV;
                tmpMesh.triangles = tmpTrianglesIndex;
                tmpMesh.RecalculateBounds();
                tmpMesh.RecalculateNormals();
            }
            else
            {
                // Fewer than four vertices leaves nothing to draw, so the mesh is only emptied.
                mFilter.mesh.Clear();
            }
        }

        /// <summary>
        /// Also wipes all checkpoints. Returns at once when no shared mesh is assigned. The mesh it
        /// lets go of is destroyed, as updateMesh gives the filter a new one.
        /// </summary>
        public void Clear()
        {
            if (mFilter.sharedMesh == null)
            {
                return;
            }

            Destroy(mFilter.sharedMesh);
            mFilter.sharedMesh = null;
            Checkpoint = new Vector3[0];
            // A one-element vertex array sends updateMesh to its emptying branch.
            mVertices = new Vector3[1];
            isUpdated = true;
            // The flag is raised only so updateMesh does not return early. It is lowered again so
            // Update does not rebuild from the now empty checkpoints.
            updateMesh();
            isUpdated = false;
        }

        public bool AddCheckpoint(Vector3 position)
        {
            return AddCheckpoint(position, Checkpoint.Length);
        }

        public bool AddCheckpoint(Vector3 position, int index)
        {
            // index equal to Length is allowed here and appends, while the other index checks need
            // an existing element.
            if (index < 0 || index > Checkpoint.Length)
            {
                Debug.LogError("MeshLineRenderer.cs AddCheckpoint : index is out of range!");
                return false;
            }
            // Add and delete replace Checkpoint with a new array, so a reference held to the old
            // array no longer follows the line.
            List<Vector3> list = new List<Vector3>(Checkpoint);
            list.Insert(index, position);
            Checkpoint = list.ToArray();
            isUpdated = true;
            return true;
        }

        public bool DeleteCheckpoint()
        {
            // With no checkpoints Length - 1 is -1, so this overload and the other last-point ones
            // log an error and fail.
            return DeleteCheckpoint(Checkpoint.Length - 1);
        }

        public bool DeleteCheckpoint(int index)
        {
            if (index < 0 || index >= Checkpoint.Length)
            {
                Debug.LogError("MeshLineRenderer.cs DeleteCheckpoint : index is out of range!");
                return false;
            }

            List<Vector3> list = new List<Vector3>(Checkpoint);
            list.RemoveAt(index);
            Checkpoint = list.ToArray();
            isUpdated = true;
            return true;
        }

        public bool setCheckpointPosition(Vector3 position)
        {
            return setCheckpointPosition(position, Checkpoint.Length - 1);
        }

        public bool setCheckpointPosition(Vector3 position, int index)
        {
            if (index < 0 || index >= Checkpoint.Length)
            {
                Debug.LogError("MeshLineRenderer.cs setCheckpointPosition : index is out of range!");
                return false;
            }
            // Edited in place, unlike add and delete.
            Checkpoint[index] = position;
            isUpdated = true;
            return true;
        }

        public Vector3 getCheckpointPosition()
        {
            return getCheckpointPosition(Checkpoint.Length - 1);
        }

        public Vector3 getCheckpointPosition(int index)
        {
            if (index < 0 || index >= Checkpoint.Length)
            {
                Debug.LogError("MeshLineRenderer.cs getCheckpointPosition : index is out of range!");
                // Out of range gives Vector3.zero together with a logged error.
                return Vector3.zero;
            }

            return Checkpoint[index];
        }
    }
}
