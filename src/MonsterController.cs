/*
 * Moves a monster sideways and activates it the first time it becomes visible. Activation gives it
 * a type-specific speed and, for the master and throw soldier types, a repeating attack. Trigger
 * contacts reverse it at corners, remove it at the dead line, or kill it on a hero attack.
 * MonsterDead adds gold and a kill to Golbal, spawns the death effect and destroys the object;
 * LevelManager.MonsterDead also calls it.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterController : MonoBehaviour {

	public enum MonsterType{
		shieldSoldier,
		master,
		throwSoldier
	};


	private Transform trans;

	private Transform v_attack;

	private float speed;

	private bool isActive;//是否激活

	public MonsterType monsterType;


	private GameObject effect_masterAttack;
	private GameObject effect_throwSoldierAttack;
	private GameObject effect_monsterDead;
	private GameObject effect_getGold01;


	/// <summary>
	/// Either +1 or -1, flipped together with speed at corners, so MasterAttack fires the way the
	/// monster walks.
	/// </summary>
	private int directionValue = 1;

	void Start(){
		trans = transform;
		v_attack = trans.Find ("v_attack");

		effect_masterAttack = Resources.Load ("effect/effect_masterAttack") as GameObject;
		effect_throwSoldierAttack = Resources.Load ("effect/effect_throwSoldierAttack") as GameObject;
		effect_monsterDead = Resources.Load ("effect/effect_monsterDead") as GameObject;
		effect_getGold01 = Resources.Load ("effect/effect_getGold01") as GameObject;
	}

	void OnBecameVisible(){
		// Until the monster is first visible, speed is 0 and Update leaves it in place. isActive
		// stops later visibility events from adding more InvokeRepeating calls.
		if(!isActive){
			switch (monsterType) {
			case MonsterType.shieldSoldier:
				speed = Random.Range (4f, 6f);
				break;
			case MonsterType.master:
				speed = Random.Range (1f, 2f);
				// Fires at once, then repeats at an interval of 4 to 7 s, drawn once.
				InvokeRepeating ("MasterAttack", 0, Random.Range(4f, 7f));
				break;
			case MonsterType.throwSoldier:
				speed = Random.Range (0, 1f);
				InvokeRepeating ("ThrowSoldierAttack", 0, Random.Range(4f, 7f));
				break;
			}
			isActive = true;
		}
	}




	void Update(){
		trans.Translate (speed * Time.deltaTime, 0, 0);
	}

	void OnTriggerEnter2D(Collider2D col){
		switch (col.tag) {
		case "corner":
			speed *= -1;
			directionValue *= -1;
			break;
		case "deadLine":
			Destroy (trans.gameObject);
                break;
		case "heroAttack":
                MonsterDead();
                // The gold effect spawns at the attack collider's position. Destroy in MonsterDead
                // takes effect at the end of the frame, so this line still runs.
                Instantiate (effect_getGold01, col.transform.position, Quaternion.Euler (270, 0, 0));
			break;
		}
	}

	private void MasterAttack(){
        if (Golbal.IsGameStart)
        {
            GameObject effect = Instantiate(effect_masterAttack, v_attack.position, Quaternion.identity);
            float transPos = trans.position.x;
            // The projectile moves 10 units toward the facing side over 3 s, at a linear pace.
            float targetPos = (directionValue > 0) ? transPos + 10 : transPos - 10;
            effect.transform.DOLocalMoveX(targetPos, 3).SetEase(Ease.Linear);
        }
	}

	private void ThrowSoldierAttack(){
        if (Golbal.IsGameStart) { 
		GameObject effect = Instantiate (effect_throwSoldierAttack, v_attack.position, Quaternion.identity);
		effect.GetComponent<Rigidbody2D> ().AddTorque (Random.Range (-360, 360));
        }
    }


	
	public void MonsterDead(){
        if (LevelManager.Instance.thePlayerController.IsFatSkill)
        {
            // A kill while IsFatSkill is set gives 3 gold; otherwise it gives 1.
            Golbal.RewardGold += 3;
        }
        else
        {
            Golbal.RewardGold += 1;
        }
        Golbal.KillsMonster += 1;

        Instantiate (effect_monsterDead, trans.position, Quaternion.Euler (-90, 0, 0));
		Destroy (trans.gameObject);
    }
}
