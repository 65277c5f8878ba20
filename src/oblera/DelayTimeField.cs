/*
 * During InGame, places this object halfway between GeneGenerator's current gene position and its
 * delayed gene position, and turns it to face along the gap in the XY plane. A 90° yaw whose
 * direction depends on the sign of X is added. A further 180° roll is added when the direction's
 * angle falls in a range set by the bottle's rotation angle.
 */
using UnityEngine;
namespace oblera{
/// <summary>
/// 時間差で誕生するであろう遺伝子の位置に表示  
/// </summary>
public class DelayTimeField : MonoBehaviour
{
    [SerializeField]
    [Header("カメラからの限界距離")]
    private float mMaxDistance = 200.0f;

	void Start () 
    {
	}
	
	void Update () 
    {
        updatePosition();
	}

    void updatePosition()
    {
        if (SceneManager.NowScene == SceneManager.eSceneName.InGame)
        {
            // 時間差遺伝子の位置
            Vector3 delayPoint = Singleton<GeneGenerator>.I.ActiveGenePosition;
            // 現在の遺伝子の位置
            Vector3 currentPoint = Singleton<GeneGenerator>.I.CurrentGenePosition;

            // 差ベクトル
            var vector = (delayPoint - currentPoint);
            Vector3 pos = currentPoint + vector * 0.5f;

            // Z is zeroed after the midpoint is taken, so the rotation ignores depth while the
            // position keeps it.
            vector.z *= 0.0f;

            Quaternion additive = new Quaternion();

            // 向きを揃える
            if (vector.x < 0.0f)
            {
                additive = Quaternion.Euler(Vector3.up * 90.0f);
            }
            else
            {
                additive = Quaternion.Euler(Vector3.down * 90.0f);

            }



            // Gives the angle in degrees from +Y toward -X, moved into 0..360; for example, a
            // direction of (-1, 0) gives Atan2(1, 0), which is 90.
            float angle = Mathf.Atan2(-vector.x, vector.y) * Mathf.Rad2Deg;
            if (angle < 0.0f) { angle += 360.0f; }
            // DeltaAngle wraps the rotation to -180..180, and negative values then move to
            // 180..360; for example, 450 becomes 90 and -30 becomes 330.
            float bottleRot = Mathf.DeltaAngle(0.0f, Singleton<GeneGenerator>.I.RotationAngle);
            if (bottleRot < 0.0f) { bottleRot += 360.0f; }


            if (bottleRot <= 180.0f)
            {

                // With bottleRot at 90, angles in (0, 90) or (180, 270) get the extra 180° roll.
                if ((angle > 0.0f && angle < bottleRot) || (angle > 180.0f && angle < 180.0f + bottleRot))
                {
                    additive *= Quaternion.Euler(Vector3.forward * 180.0f);
                }
            }
            else if ((angle > bottleRot - 180.0f && angle < 180.0f) || (angle > bottleRot && angle < 360.0f))
            {
                additive *= Quaternion.Euler(Vector3.forward * 180.0f);
            }


            if (pos.z - Camera.main.transform.position.z > mMaxDistance)
            {

            }

            transform.position = pos;


            // LookRotation of a zero vector has no direction, so coincident positions keep the
            // previous rotation.
            if (vector == Vector3.zero)
            {
                return; // In case the object is directly above the target we just want to bail.
            }


            // Spriteの向きを変更
            transform.rotation = Quaternion.LookRotation(vector) * additive;
        }
    }
}
}
