/*
 * Sets bullet damage and lifetime. Start picks a flat bonus from
 * CharacterSelectMgr.characterNumber and a tier from EquipMgr.equipNumber, then schedules the
 * bullet's removal after 0.25 s. Update writes the tier's base damage plus the bonus into the
 * static bulletDamage every frame and requests removal again. A collision with anything not tagged
 * bullet destroys the bullet at once.
 */
using UnityEngine;

public class PlayerBulletScript : MonoBehaviour {
	// 총알 데미지
	public static int bulletDamage;
	
	private int plusDamage;
	
	// 무기 타입
	private WEAPONTYPE type = WEAPONTYPE.NONE;
	
	// Use this for initialization
	void Start () {
		// Characters outside 1..10 keep a bonus of 0.
		if (CharacterSelectMgr.characterNumber == 1)
		{
			plusDamage = 2;
		}
		else if (CharacterSelectMgr.characterNumber == 2)
		{
			plusDamage = 1;
		}
		else if (CharacterSelectMgr.characterNumber == 3)
		{
			plusDamage = 1;
		}
		else if (CharacterSelectMgr.characterNumber == 4)
		{
			plusDamage = 4;
		}
		else if (CharacterSelectMgr.characterNumber == 5)
		{
			plusDamage = 3;
		}
		else if (CharacterSelectMgr.characterNumber == 6)
		{
			plusDamage = 2;
		}
		else if (CharacterSelectMgr.characterNumber == 7)
		{
			plusDamage = 1;
		}
		else if (CharacterSelectMgr.characterNumber == 8)
		{
			plusDamage = 4;
		}
		else if (CharacterSelectMgr.characterNumber == 9)
		{
			plusDamage = 6;
		}
		else if (CharacterSelectMgr.characterNumber == 10)
		{
			plusDamage = 8;
		}


		// 무기에 따라서 무기 설정
		if (EquipMgr.equipNumber == 1)
		{
			type = WEAPONTYPE.NORMAL;
		}
		else if (EquipMgr.equipNumber == 2)
		{
			type = WEAPONTYPE.GOOD;
		}
		else if (EquipMgr.equipNumber == 3)
		{
			type = WEAPONTYPE.GREAT;
		}
		else if (EquipMgr.equipNumber == 4)
		{
			type = WEAPONTYPE.ULTRA;
		}
		else if (EquipMgr.equipNumber == 5) // 골든 노멀 성능
		{
			type = WEAPONTYPE.GOLD_NORMAL;
		}
		else if (EquipMgr.equipNumber == 6) // 골든 굿 성능
		{
			type = WEAPONTYPE.GOLD_GOOD;
		}
		else if (EquipMgr.equipNumber == 7) // 골든 그레이트 성능
		{
			type = WEAPONTYPE.GOLD_GREAT;
		}
		else if (EquipMgr.equipNumber == 8)	// 골든 울트라 성능
		{
			type = WEAPONTYPE.GOLD_ULTRA;
		}

		Destroy(gameObject, 0.25f);					// 0.25초 후 총알 제거		
	}
	
	// Update is called once per frame
	void Update () {		
		// For example, character 4 with GREAT gives 27 + 4 = 31. A NONE type leaves bulletDamage
		// unchanged.
		switch (type)
		{
		case WEAPONTYPE.NORMAL:
				bulletDamage = 10 + plusDamage;
			break;
			
		case WEAPONTYPE.GOOD:
				bulletDamage = 14 + plusDamage;
			break;
		case WEAPONTYPE.GREAT:
				bulletDamage = 27 + plusDamage;
			break;
		case WEAPONTYPE.ULTRA:
				bulletDamage = 14 + plusDamage;
			break;
		case WEAPONTYPE.GOLD_NORMAL:
			bulletDamage = 79 + plusDamage;
			break;
		case WEAPONTYPE.GOLD_GOOD:
			bulletDamage = 150 + plusDamage;
			break;
		case WEAPONTYPE.GOLD_GREAT:
			bulletDamage = 43 + plusDamage;
			break;
		case WEAPONTYPE.GOLD_ULTRA:
			bulletDamage = 60 + plusDamage;
			break;
		}
		

		// 0.24초 후에 삭제
		Destroy(gameObject, 0.24f);
		
		// 골든 굿이면 더 빨리 삭제
		if (type == WEAPONTYPE.GOLD_GOOD)
		{
			// GOLD_GOOD bullets also request removal after 0.13 s.
			Destroy(gameObject, 0.13f);
		}
	}
	
	// 충돌했을 때
	void OnCollisionEnter (Collision col)
	{
		// bullet이 아니면
		if (col.transform.tag != "bullet")
		{
			Destroy(gameObject);
		}
	}

	public int DamageCalculate(int enemyHp, int myDamage)
	{
		// No clamping is done: 20 HP hit for 31 returns -11.
		return enemyHp - myDamage;
	}

	private enum WEAPONTYPE
	{
		NONE = -1,
		NORMAL = 0,
		GOOD = 1,
		GREAT = 2,
		ULTRA = 3,
		GOLD_NORMAL = 4,
		GOLD_GOOD = 5,
		GOLD_GREAT = 6,
		GOLD_ULTRA = 7,
	}
}
