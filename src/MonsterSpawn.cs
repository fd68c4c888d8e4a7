/*
 * Places the monsters currently selected by BattleStageManager into the battle scene. Spawn
 * optionally activates each one and computes its position from several inputs: ground height or a
 * fixed height for flyers, the income side, the stage mode, and a spread by the order argument.
 * CheckMonsterSpawnPos then writes the final local position. If camera follow is requested, the
 * camera is pointed at each monster in turn.
 */
using UnityEngine;

public class MonsterSpawn : MonoBehaviour
{
	float initForceTum = 0;
	public float spawnTime = 5.0f;
	public float spawnDelay = 3.0f;

	int randSide = 1;

	/// <summary>
	/// order is one value for the whole call, so every monster spawned by one call gets the same
	/// spread offset.
	/// </summary>
	public void Spawn(int order, bool isCreatureOn = true, bool isAiStart = true, bool isCameraFollow = false, bool isSmokeOn = false)
	{
		CreatureBasic[] targetMons = SingleInstance<BattleStageManager>.Instance.GetSelectedMonster();
		
		if (targetMons != null)
		{
			for(int i=0; i<targetMons.Length; i++)
			{
				if( targetMons[i] != null )
				{
					CreatureBasic monsterVar = targetMons[i];

					if (isCreatureOn)
					{
						monsterVar.setCreatureOn(isAiStart);
					}

					// Ground monsters spawn 100 above the ground line. Any nonzero fly height
					// switches to a fixed y of -100.
					float defaultY = SingleInstance<BattleDataManager>.Instance.GroundBasicY;

					defaultY += 100f;

					if (monsterVar.ability.mAbility.fFlyHeight != 0f) 
					{
						defaultY = -100f;
					}


					// IncomeStageInfo picks the side. In the four versus-style modes, side 1 is
					// pushed right by StartCreaturesMoveValue, and gate defense adds 1000 to x.
					int finalIncome = monsterVar.IncomeStageInfo;

					Vector3 toPosition = SingleInstance<BattleDataManager>.Instance.getBasicSpawnPos(finalIncome);

					switch (SingleInstance<BattleStageManager>.Instance.stageMode)
					{
					case BattleStageMode.ARENA_BATTLE:
					case BattleStageMode.RUMBLE_BATTLE:
					case BattleStageMode.GIANT_BATTLE:
					case BattleStageMode.GUILD_GREAT_BATTLE:
						if(finalIncome == 1)
						{
							toPosition.x += SingleInstance<BattleDataManager>.Instance.StartCreaturesMoveValue;
						}
						break;

	#region GateDefense

					case BattleStageMode.GATE_DEFENSE:
						toPosition.x += 1000;
						break;
	#endregion

					}

					
					monsterVar.Flip(false);
					
					float dis = 100;
					
					float onePos = toPosition.x;
					
					// Rumble and guild great battle keep the base x. Other modes spread orders 0
					// to 2 by 100 each, so order 2 gives +200. Any other order gets a random 0 to
					// 199, because the integer Range excludes its maximum.
					switch (SingleInstance<BattleStageManager>.Instance.stageMode)
					{
					case BattleStageMode.RUMBLE_BATTLE:
					case BattleStageMode.GUILD_GREAT_BATTLE:
						
						break;
					default:
					switch (order)
					{
						case 0:
						case 1:
						case 2:
							onePos += dis * order;
						break;
						default:
							onePos += UnityEngine.Random.Range(0,200);
						break;
					}
						break;
					}
					
					toPosition.x = onePos;
					
					CheckMonsterSpawnPos(monsterVar, new Vector3(toPosition.x, defaultY, 0));

					bool isBoss = false;
					
					if (monsterVar.creatureMonsterScript != null)
					{
						if (monsterVar.creatureMonsterScript.isBoss)
						{
							isBoss = true;
						}
					}
					
					
					
					// Each monster becomes the follow target in turn, so the last one spawned is
					// the one followed.
					if (isCameraFollow)
					{
						SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.setFollowTarget(monsterVar, true);
					}
				}
			}
			
			
		}
		
	}
	

	void CheckMonsterSpawnPos(CreatureBasic targetCreature, Vector3 toPos)
	{
		Vector3 spawnPos = toPos;
		
		int tagNo = targetCreature.ability.mInfo.CharNo;
		
		switch(tagNo)
		{
			// Creature number 2000 ignores the computed x and y and uses the side's basic spawn
			// position.
			case 2000:
				spawnPos = SingleInstance<BattleDataManager>.Instance.getBasicSpawnPos(targetCreature.IncomeStageInfo);
				break;
		}
		
		// In 3D conversion mode, y is dropped and the position is added to the creature's current
		// local position rather than replacing it.
		if (CreatureBasic.Is3DConverting)
		{
			spawnPos.y = 0;
			targetCreature.cachedTransform.localPosition += spawnPos;
		}
		else
		{
			targetCreature.cachedTransform.localPosition = spawnPos;
		}
	}
}
