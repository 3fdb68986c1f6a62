/*
 * Temporary buff added to the player by the wind skill. Init saves the attack value and the damage
 * collider's scale, then widens the collider's x scale, multiplies attack and sets the
 * no-resistance flag. Update counts the duration down, holding still during pause or game over,
 * and at zero restores the saved values, returns the effect to the pool and removes itself.
 */
using UnityEngine;

public class WindCutSkill : MonoBehaviour
{
    private bool canWork;

    //技能持续时间
    private float durationTime;
    //技能范围
    private float radius;

    private float damage;

    private float restance;

    private Player player;

    private GameObject winEffect;

    private Vector3 colliderScale;

    public void Init(float _duration, int _radiusRate, int _damageRate, GameObject effect)
    {
        player = GetComponent<Player>();

        player.isNoRestance = true;
        damage = player.attackValue;

        // Saved so Update can restore the original scale when the duration ends.
        colliderScale = player.damageCubeCollider.localScale;

        player.damageCubeCollider.localScale = new Vector3(colliderScale.x * _radiusRate, colliderScale.y, colliderScale.z);
        player.attackValue = this.damage * _damageRate;

        durationTime = _duration;

        winEffect = effect;

        canWork = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (CommonDefine.CurrentGameState == Game_State.Game_Pause || CommonDefine.CurrentGameState == Game_State.Game_Over)
        {
            return;
        }

        if (canWork == false) return;

        durationTime -= Time.deltaTime;

        if (durationTime <= 0)
        {
            player.attackValue = damage;

            player.isNoRestance = false;
            player.damageCubeCollider.localScale = colliderScale;

            // Called without names, so the pool parses group and key from the effect's tagged
            // name.
            UResourceManager.ReSpawn(winEffect);

            Destroy(this);
        }
    }

}
