using UnityEngine;

public class BowAim : MonoBehaviour {

    /// <summary>
    /// 
    /// 각종 부가기능 수행을 위 해 BowAim을 사용 했습니다.
    /// 
    /// </summary>

    public Transform bowShaftTran;
    public Transform targetTran;

    #region angleNCorr
    public float angle; // 타겟을 향 한 각도
    public float angleSet; // 적용된 화살 각도
    public float corrX; // 보정 값 X
    public float corrY; // 보정 값 Y 

    public float corrDisY; // 타겟 거리 비례 Y 보정 값 
    #endregion
    public float distance; // 타겟과의 거리

    void Awake () {

        targetTran = GameObject.Find("player").transform.FindChild("head").GetComponent<Transform>();
    }
    
    void Start () {

        TargetPosChange();
        //일정 시간마다 타겟(상대 포물선 이동) Y 위치 변경 
    }

    /// <summary>
    /// Re-invokes itself every 0.3 s with a new vertical offset from -2 to 4, so the aim point
    /// wanders.
    /// </summary>
    void TargetPosChange () {

        corrY = Random.Range(-2f, 4f);
        
        Invoke("TargetPosChange", 0.3f);
    }

    void Update () {

        // 타겟 방향 각도 구하기 
        Vector2 target = new Vector2(targetTran.position.x, targetTran.position.y + corrY);
        
        
        Vector2 tempBowshaft = bowShaftTran.position;
        // The vector points from target to bow. A target directly to the bow's right therefore
        // gives 180 degrees.
        target.x = tempBowshaft.x - target.x;
        target.y = tempBowshaft.y - target.y;

        angle = Mathf.Atan2(target.y, target.x)*Mathf.Rad2Deg;

        // Smoothing factor 5 times deltaTime closes about 8% of the angle gap per frame at 60 fps.
        angleSet = Mathf.Lerp(angleSet, angle, Time.deltaTime*5);

        bowShaftTran.rotation = Quaternion.Euler(0, 0, angleSet);

    }
}
