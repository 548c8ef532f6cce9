/*
 * Builds and scrolls the board of balls. StartCreating resets the spawn height and a random hue
 * offset, then builds 11 rows. While playing, Update slides BallsMoving by speed whenever the
 * first board ball is above y 4, and builds a new row when the parent's rounded row index changes.
 * Each row has 18 slots, each a pooled Ball or occasionally a special activator, with a hue that
 * drifts as the spawn height grows. Instance is assigned in Start, so other scripts can reach it
 * only after that.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using EZ_Pooling;
using UnityEngine;

public class Creator : MonoBehaviour
{
    public static Creator Instance;

    public GameObject ball_prefab, mainBall_prefab, obsticle_prefab, specialActivator_prefab, specialCountdown_prefab;
    public GameObject shield_prefab, explosion_prefab, bombExplosion_prefab, flame_prefab, flameBall_prefab;
    public GameObject bomb_prefab;
    public GameObject timeSlow_prefab;

    public GameObject BallsMoving, BallsStatic;
    public GameObject Specials;
    public GameObject[] tails;
    public Sprite[] skins;
    public Sprite spriteFreeze, spriteNormal;

    public Color currentColor;
    /// <summary>
    /// This is the row index of BallsMoving's position. It is decremented each time Update builds a
    /// row, so it follows the downward scroll.
    /// </summary>
    int line;
    /// <summary>
    /// 0.61 is both the vertical row spacing and the horizontal slot spacing.
    /// </summary>
    float lineSize = 0.61f;
    float creatingPointY = 4;
    float randomColorOffset;
    public float speed = -0.5f;
    public float colorAmount = 100;
    bool creatingObsticle = false;

    void Start ()
    {
        Instance = this;
    }
    
    void Update ()
    {
        if (GamePlay.Instance.state == GameState.Playing) {
            Ball ball = GamePlay.Instance.boardBalls.First ();
            if (ball != null) {
                if (ball.transform.position.y > 4) {
                    BallsMoving.transform.Translate (0, speed, 0);
                    if (Mathf.RoundToInt (BallsMoving.transform.position.y / lineSize) != line) {
                        line--;
                        Instance.CreateBalls ();
                    }
                }
            }
        }
    }
    
    public void StartCreating ()
    {
        creatingPointY = 4;
        randomColorOffset = Random.Range (0.0f, 1.0f);

        BallsMoving.transform.position = Vector3.zero;
        line = Mathf.RoundToInt (BallsMoving.transform.position.y / lineSize);
        for (int a = 0; a < 11; a++) {
            CreateBalls ();
        }
    }

    public void ChangeColorOffset (float amount)
    {
        this.randomColorOffset += amount;
        // With creatingPointY 4, colorAmount 100 and an offset of 0.3, the hue is (0.04 + 0.3) % 1
        // = 0.34.
        this.currentColor = Color.HSVToRGB ((creatingPointY / colorAmount + randomColorOffset) % 1, 0.75f, 1.0f);
    }

    public void CreateMainBall ()
    {
        GameObject m = Instantiate (this.mainBall_prefab.transform, this.transform.position, Quaternion.identity).gameObject;
        m.transform.position = new Vector3 (0, -4, 0);
        m.transform.parent = BallsStatic.transform;
    }

    public GameObject CreateAndGetMainBall ()
    {
        GameObject m = Instantiate (this.mainBall_prefab.transform, this.transform.position, Quaternion.identity).gameObject;
        m.transform.parent = BallsStatic.transform;
        return m;
    }

    public void CreateSpecialActivator (Vector3 v, bool startingAnimation = false)
    {
        GameObject b = Instantiate (this.specialActivator_prefab.transform, this.transform.position, Quaternion.identity).gameObject;
        b.transform.parent = this.BallsMoving.transform;
        b.transform.localPosition = v;

        if (startingAnimation) {
            SpecialActivator sa = b.GetComponent<SpecialActivator> ();
            sa.StartingAnimation ();
        }
    }

    public bool ShouldAddSpecialActivator ()
    {
        int boardBallCount = GamePlay.Instance.boardBalls.Count, activatorCount = GamePlay.Instance.specialActivators.Count;
        // This uses integer division: 146 board balls with 1 activator gives 146 / 2 = 73, which
        // is over 72. The integer Random.Range excludes 18, so each slot then has a 1 in 18
        // chance.
        return (boardBallCount / (activatorCount + 1) > 72) && (Random.Range (0, 18) == 0);
    }
    
    public void CreateBalls ()
    {
        // a runs from -9 to 8, giving 18 slots at x from -5.185 to 5.185, symmetric around 0.
        for (int a = -9; a < 9; a++) {
            float saturation = 0.75f;
            // Hard mode pales the colors to 0.2 saturation.
            if (GamePlay.Instance.gameMode == GameMode.Hard) {
                saturation = 0.2f;
            }
            this.currentColor = Color.HSVToRGB ((creatingPointY / colorAmount + this.randomColorOffset) % 1, saturation, 1.0f);
            Vector3 start = new Vector3 (0.305f + a * 0.61f, creatingPointY, 0);
            if (ShouldAddSpecialActivator ()) {
                CreateSpecialActivator (start);
            } else {
                GameObject b = EZ_PoolManager.Spawn (this.ball_prefab.transform, this.transform.position, Quaternion.identity).gameObject;
                b.transform.parent = this.BallsMoving.transform;
                b.transform.localPosition = start;
                Ball bc = b.GetComponent<Ball> ();
                bc.Reload (currentColor);
            }
        }
        // Each row raises the spawn height by one row spacing, which also moves the hue along.
        creatingPointY += lineSize;
    }

    public IEnumerator CreateObsticle ()
    {
        // The flag prevents overlapping runs and stays set for 0.1 s after placement. A random
        // spot is retried until it is at least 1.75 units from every obstacle in
        // GamePlay.obsticles.
        if (this.creatingObsticle) {
            yield break;
        }
        
        this.creatingObsticle = true;
        GameObject o = Instantiate (obsticle_prefab.transform, transform.position, Quaternion.identity).gameObject;
        Vector3 v = Vector3.zero;
        bool isGoodPosition = true;
        do {
            v = new Vector3 (Random.Range (-4.0f, 4.0f), Random.Range (-2.0f, 2.5f), 0);
            isGoodPosition = true;
            foreach (Obsticle o2 in GamePlay.Instance.obsticles) {
                if (Vector2.Distance (o2.transform.localPosition, v) < 1.75f) {
                    isGoodPosition = false;
                    break;
                }
            }
        } while (!isGoodPosition);
        o.transform.parent = Specials.transform;
        o.transform.localPosition = v;
        
        yield return new WaitForSeconds (0.1f);
        this.creatingObsticle = false;
    }

    public void CreateTimeSlowAnimation ()
    {
        // The time-slow effect is parented under Specials and removed after 6.5 s.
        GameObject o = Instantiate (this.timeSlow_prefab.transform, transform.position, Quaternion.identity).gameObject;
        o.transform.parent = this.Specials.transform;
        Destroy (o, 6.5f);
    }
}
