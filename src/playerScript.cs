/*
 * Shows a simple health and butter HUD: collisions change health or butter, and OnGUI clamps
 * health and draws both boxes.
 */
using UnityEngine;

public class playerScript : MonoBehaviour
{
    public int maxHealth = 100;

    public int currentHealth = 100;

    public float healthBarLength;

    public float _width;

    public float _height;

    public UISprite _uiHPsprite;

    private int playButterCount = 1;

    void Start()
    {
        healthBarLength = 300f;
        this._width = Screen.width;
        this._height = Screen.height;
    }
    void Update()
    {
    }

    void OnGUI()
    {
        if (this.currentHealth <= 0)
        {
            this.currentHealth = 0;
        }
        else if (this.maxHealth < this.currentHealth)
        {
            this.currentHealth = this.maxHealth;
        }

        // Bar width is healthBarLength * current / max, so 50 of 100 gives 150 px. At 0 health the
        // float division gives infinity, which makes the width 0.
        GUI.Box(new Rect(10f, 10f, this.healthBarLength / ((float)this.maxHealth / this.currentHealth), 20f), this.currentHealth + "/" + this.maxHealth);
        GUI.Box(new Rect(10f, this._height * 0.1f, 70f, 25f), "Butter : " + ButterCoin.Instance().butter);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Touching an enemy reloads the start scene only once health is already 0 or less.
        if (collision.transform.tag == "enemy" && currentHealth <= 0)
        {
            Dead();
        }
        if (collision.transform.tag == "lifeItem")
        {
            // Not clamped here; OnGUI caps it at maxHealth on its next call.
            currentHealth += 20;
            this._uiHPsprite.fillAmount = this.currentHealth * 0.01f;
        }
        if (collision.transform.tag == "butter")
        {
            ButterCoin.Instance().butter += playButterCount;
        }
    }

    void Dead()
    {
        Application.LoadLevel("0_startScene");
    }
}
