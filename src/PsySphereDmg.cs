/*
 * Deals periodic damage to SkyState while the player is inside this trigger, fading a caution
 * panel in on entry and out on exit.
 */
using UnityEngine;

public class PsySphereDmg : MonoBehaviour {

    // 계속 데미지
    public int damage = 28;
    float damageDelay = 2f;
    SkyState sky;
    public bool isDangerIn = false;
    /// <summary>
    /// Time accumulated inside the zone. With damageDelay 2, 28 damage lands every 2 seconds, the
    /// first time 2 seconds after entering.
    /// </summary>
    private float timeLeft;

    //hud
    public GameObject _cautionPanel;

    void Start() {
        sky = GameObject.Find("SKY3").GetComponent<SkyState>();
        // The panel is made fully transparent before it is activated, so it does not flash into
        // view.
        TweenAlpha.Begin(_cautionPanel, 0f, 0f);
        _cautionPanel.SetActive(true);
        
    }

    void Update() {
        if (!isDangerIn) return;
        TriggerInCharacter();
    }

    void OnTriggerEnter(Collider col) {
        if (col.transform.tag == "Player") {
            isDangerIn = true;
            TweenAlpha.Begin(_cautionPanel, 1f, 1f);

        }
    }
    void OnTriggerExit(Collider col) {
        if (col.transform.tag == "Player") {
            isDangerIn = false;
            // Reset on exit, so re-entering waits a full 2 seconds again.
            timeLeft = 0;
            TweenAlpha.Begin(_cautionPanel, 1f, 0f);
        }
    }

    void TriggerInCharacter() {
        timeLeft += Time.deltaTime;
        if (timeLeft >= damageDelay) {
            timeLeft = 0;
            sky.DamageCalulate(damage);
        }
    }
}
