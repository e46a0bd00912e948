// Stand-in for the AngryDroids asset (GravityBox): a droid's health and the damage it takes. A
// droid's death is reported as an enemy's, as the game's copy of the asset did.
using UnityEngine;

namespace GravityBox.AngryDroids
{
    public enum DamageType { Melee }

    public class DamageInfo
    {
        public DamageType type;
        public float amount;
        public Vector3 position;

        public DamageInfo(DamageType type, float amount, Vector3 position)
        {
            this.type = type;
            this.amount = amount;
            this.position = position;
        }
    }

    public class DroidHealth : MonoBehaviour
    {
        public float health = 100;

        public void OnDamage(DamageInfo info)
        {
            if (health <= 0) return;
            health -= info.amount;
            if (health > 0) return;
            Debug.Log(name + " dies");
            Invector.vCharacter.EnemyDies(gameObject);
        }
    }
}
