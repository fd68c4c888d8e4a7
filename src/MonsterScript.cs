/*
 * Holds per-monster flags and a type that other battle code reads. MonsterInfoAlert picks banner
 * art and rare vibration from monType, and MonsterSpawn checks isBoss.
 */
using UnityEngine;

public class MonsterScript : MonoBehaviour
{
	public bool isSpawned;
	public bool isBoss;
	
	public ENUM_MONSTER_TYPE monType;
	
	public bool isNextNormalAttack;
	
	private void Awake()
	{
		
	}
	
	private void OnEnable()
	{

	}
	
	private void Start()
	{
		
	}
	
	private void MonAttack_1()
	{
		
	}
	
	private void MonAttack_2()
	{
		
	}
	
	private void MonAttack_3()
	{
		
	}
	
	private void MonRangeAttack_1()
	{
		
	}
	
	private void MonRangeAttack_2()
	{
		
	}
	
	private void MonRangeAttack_3()
	{
		
	}
	
	private void MonSkill_1()
	{
		
	}
	
	private void MonSkill_2()
	{
		
	}
	
}
