/*
 * Holds the battle-wide state of one stage run as a singleton: the mode being played, the enemy
 * roster queued for every wave, wave and kill counters, and the callbacks for the end-of-battle
 * server request. ReadyBattleData (or ReadyBattleDataForUser for player-versus-player) resets the
 * counters and fills readyMonsterList from one of three sources: the opponent's defending team,
 * fixed demo or test entries, or server JSON through responseBattleData. Every entry passes
 * through setReadyMonsterAdd, which marks giants and raises totalWaveCount. During play,
 * setInfoMonsters splits a wave's creatures into boss and normal queues that GetSelectedMonster
 * drains, and SetWaveFinishStatus and setNextBattleMoving halt and advance waves. At the end, one
 * Request...FinishNetwork method stores the caller's delegate, sends mode-specific parameters, and
 * its reply handler stores the reply before calling that delegate.
 */
using UnityEngine;
using static CommonNew;
using System.Collections.Generic;
using System;
using SimpleJSON;

/// <summary>
/// Reached through SingleInstance&lt;BattleStageManager&gt;.Instance. Many methods read their own
/// fields through that instance rather than through this, so they act on the registered instance.
/// </summary>
public class BattleStageManager : SingleInstance<BattleStageManager> {
    /// <summary>
    /// Parameterless callback that each Request...FinishNetwork method keeps and runs once the
    /// server reply has been stored on PlayGameManager.
    /// </summary>
    public delegate void BattleResponseDelegate();

    /// <summary>
    /// Buff list handed to ReadyBattleData; each call replaces it, with null when no list is given.
    /// </summary>
    public List<Buff> userBuffList;
    /// <summary>
    /// Team on the player's side. ReadyBattleData first sets it from the player's chosen PVE team,
    /// then the guild, rumble and arena cases override it. responseBattleData uses it to choose the
    /// opponent team from a pvp_target reply, and CharacterReadyAbility uses it in its default
    /// case.
    /// </summary>
    public ENUM_TEAM_TYPE teamType;
    /// <summary>
    /// Caller's completion callback. Each Request...FinishNetwork call overwrites it, so only the
    /// most recent request's callback is run when a reply arrives.
    /// </summary>
    private BattleResponseDelegate outResponseFinish;
    /// <summary>
    /// Mode-specific reply handler that is passed to NetworkManager.requestApi as the response
    /// callback.
    /// </summary>
    private Action<JSONNode> innerResponseFinish;

    /// <summary>
    /// Stopped by SetWaveFinishStatus when it is set; Destroy drops the reference.
    /// </summary>
    public BattleTimer battleTimer;
    /// <summary>
    /// First creature of the friend's PVE_1 team, taken from a battle_friend reply.
    /// </summary>
    public Ability friendAbility;
    public Ability demoAbility;

    /// <summary>
    /// Snapshot of the bag's GetEachObjs list, taken when an adventure or giant battle end reply
    /// arrives. It is cleared before each snapshot.
    /// </summary>
    public List<CommonObj> stageRewardItems = new List<CommonObj>();

    public BattleStageMode stageMode = BattleStageMode.ADVENTURE;

    /// <summary>
    /// Records registered through AddMonsterInfo. Each addition also raises TotalMonsterCount, and
    /// ClecrMonsterInfo resets the list and both counters together.
    /// </summary>
    private List<MonsterInfo> monsterInfoList = new List<MonsterInfo>();

    /// <summary>
    /// Spawn queues for the current wave. setInfoMonsters rebuilds them, and GetSelectedMonster
    /// takes creatures from them and removes what it hands out.
    /// </summary>
    private List<CreatureBasic> normalMonsterList = new List<CreatureBasic>();
    private List<CreatureBasic> bossMonsterList = new List<CreatureBasic>();

    /// <summary>
    /// Every enemy entry queued for the whole battle across all waves, looked up by monTag.
    /// removeReadyMonster moves an entry from here to clearMonsterList.
    /// </summary>
    public List<MonsterInfo> readyMonsterList = new List<MonsterInfo>();
    /// <summary>
    /// Entries of killed enemies. Their tags are sent as clear_monsters when an adventure stage
    /// ends.
    /// </summary>
    public List<MonsterInfo> clearMonsterList = new List<MonsterInfo>();
    /// <summary>
    /// Player-side team that PreloadAllCharacterDatas rebuilds from CharacterReadyAbility.
    /// </summary>
    public List<Ability> readyBattleCharacterAbility = new List<Ability>();

    /// <summary>
    /// Stage position, defaulting to 1. ReadyBattleData resets both numbers and then copies MainNo
    /// and StageNo from PlayGameManager's target stage when one exists.
    /// </summary>
    private int bigStageNo = 1;
    private int subStageNo = 1;
    /// <summary>
    /// Current wave, starting at 1. setNextBattleMoving increments it before it asks for the next
    /// wave's monsters and positions.
    /// </summary>
    private int battleWaveNo = 1;
    /// <summary>
    /// GetSelectedMonster compares these two counts: once deadMonsterCount reaches
    /// totalMonsterCount it returns null and nothing more spawns.
    /// </summary>
    private int totalMonsterCount;
    private int deadMonsterCount;
    /// <summary>
    /// Highest monIncomeStage among the queued entries, so it equals the number of waves. For
    /// example, a server stage list with three wave lists gives 3.
    /// </summary>
    private int totalWaveCount;
    private Stage targetStage;

    public bool isFriendOn;
    /// <summary>
    /// Mirrors the last value given to setPreventTouchOn.
    /// </summary>
    public bool isTouchPreventStatus;
    public bool isPlayGamePause = false;
    /// <summary>
    /// Static, so one reference is shared by every instance. setPreventTouchOn loads it from
    /// Resources on first use and sets it back to null when touch prevention is turned off.
    /// </summary>
    private static GameObject touchPreventObj = null;
    /// <summary>
    /// Opponent whose defending team becomes the enemy roster. ReadyBattleDataForUser or a
    /// pvp_target reply sets it. It must be set before ReadyBattleData runs in guild, rumble or
    /// arena mode, because those cases read its Bag directly.
    /// </summary>
    public User userPvpPlayer = null;

    #region Basic Properties
    /// <summary>
    /// Read-only from outside; only ReadyBattleData and setReadyMonsterAdd change it.
    /// </summary>
    public int TotalWaveCount {
        get { return totalWaveCount; }
    }

    public int TotalMonsterCount {
        get { return totalMonsterCount; }
        set { totalMonsterCount = value; }
    }

    public int DeadMonsterCount {
        get { return deadMonsterCount; }
        set { deadMonsterCount = value; }
    }

    public Stage Stage {
        get { return targetStage; }
        set { targetStage = value; }
    }

    public int BigStageNo {
        get { return bigStageNo; }
        set { bigStageNo = value; }
    }

    public int SubStageNo {
        get { return subStageNo; }
        set { subStageNo = value; }
    }

    public int BattleWaveNo {
        get { return battleWaveNo; }
        set { battleWaveNo = value; }
    }
    #endregion

    /// <summary>
    /// Runs the base teardown, then empties the queues and drops the scene references.
    /// readyBattleCharacterAbility, userPvpPlayer, userBuffList and the counters keep their values.
    /// </summary>
    public override void Destroy() {
        base.Destroy();
        stageRewardItems.Clear();
        monsterInfoList.Clear();
        normalMonsterList.Clear();
        bossMonsterList.Clear();
        readyMonsterList.Clear();
        clearMonsterList.Clear();
        battleTimer = null;
        // Because touchPreventObj is static, clearing it here affects every instance, and the next
        // setPreventTouchOn(true) loads the prefab again.
        touchPreventObj = null;
		friendAbility = null;
		demoAbility = null;
    }

    #region User vs User
    /// <summary>
    /// Stores the opponent first, because the guild, rumble and arena cases of ReadyBattleData read
    /// userPvpPlayer. No JSON is passed, so responseBattleData is not run and the roster comes only
    /// from that opponent.
    /// </summary>
    public void ReadyBattleDataForUser(BattleStageMode battleMode, User TargetUser, List<Buff> buffList = null) {
        SingleInstance<BattleStageManager>.Instance.userPvpPlayer = TargetUser;
        ReadyBattleData(battleMode, null, buffList);
    }
    #endregion

    /// <summary>
    /// Resets wave state and rebuilds readyMonsterList for a new battle. The demo, test and versus
    /// modes queue a local roster in the switch. Other modes add nothing there and rely on data.
    /// responseBattleData runs last, so it sees the stageMode and teamType set here.
    /// </summary>
    public void ReadyBattleData(BattleStageMode battleMode, JSONNode data, List<Buff> buffList = null) {
        // Both lists are emptied, so entries from an earlier battle are neither spawned again nor
        // reported as kills.
        readyMonsterList.Clear();
        clearMonsterList.Clear();

        BigStageNo = 1;
        SubStageNo = 1;
        // totalWaveCount starts at 0, and every setReadyMonsterAdd call raises it to the highest
        // wave queued.
        battleWaveNo = 1;
        totalWaveCount = 0;
        userBuffList = buffList;

        if (SingleInstance<PlayGameManager>.Instance.TargetStage != null) {
            BigStageNo = SingleInstance<PlayGameManager>.Instance.TargetStage.MainNo;
            SubStageNo = SingleInstance<PlayGameManager>.Instance.TargetStage.StageNo;
        }

        stageMode = battleMode;
        // Default team is the player's chosen PVE team. The versus cases below replace it with
        // their own team type.
        teamType = MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType;

        switch (stageMode) {
            // 길드전
            case BattleStageMode.GUILD_GREAT_BATTLE:
                // Each creature of the opponent's guild defender team becomes one enemy entry that
                // keeps its tag, creature number and power. Every entry gets monStartHp -1,
                // multipliers of 1.0 and monIncomeStage 1, so the whole defending team forms a
                // single wave.
                teamType = ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE;
                List<Ability> guildNantooDefenderList = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
                for (int i = 0; i < guildNantooDefenderList.Count; i++) {
                    MonsterInfo monInfo = new MonsterInfo();
                    Ability ability = guildNantooDefenderList[i];
                    monInfo.monTag = ability.CharTag;
                    monInfo.monItem = string.Empty;
                    monInfo.monNo = ability.mInfo.CharNo;
                    monInfo.monType = ENUM_MONSTER_TYPE.GUILD_NANTOO_BATTLE;
                    monInfo.monPower = ability.Power;
                    monInfo.monStartHp = -1;
                    monInfo.monAttPowerful = 1.0f;
                    monInfo.monDefPowerful = 1.0f;
                    monInfo.monHpPowerful = 1.0f;
                    monInfo.monIncomeStage = 1;

                    setReadyMonsterAdd(monInfo);
                }
                break;

            // 난투장
            case BattleStageMode.RUMBLE_BATTLE:
                // Same conversion as the guild case, reading the opponent's RUMBLE_BATTLE_DEFENDER
                // team and typing entries as RUMBLE_BATTLE.
                teamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE;
                List<Ability> rumbleDefenderList = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);
                for (int i = 0; i < rumbleDefenderList.Count; i++) {
                    MonsterInfo monInfo = new MonsterInfo();
                    Ability ability = rumbleDefenderList[i];
                    monInfo.monTag = ability.CharTag;
                    monInfo.monItem = string.Empty;
                    monInfo.monNo = ability.mInfo.CharNo;
                    monInfo.monType = ENUM_MONSTER_TYPE.RUMBLE_BATTLE;
                    monInfo.monPower = ability.Power;
                    monInfo.monStartHp = -1;
                    monInfo.monAttPowerful = 1.0f;
                    monInfo.monDefPowerful = 1.0f;
                    monInfo.monHpPowerful = 1.0f;
                    monInfo.monIncomeStage = 1;

                    setReadyMonsterAdd(monInfo);
                }
                break;

            // 아레나 배틀
            case BattleStageMode.ARENA_BATTLE:
                // Unlike the two cases above, the opponent's team is read with the same
                // ARENA_BATTLE type that has just become the player's teamType.
                teamType = ENUM_TEAM_TYPE.ARENA_BATTLE;
                List<Ability> arenaDefenderList = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(teamType);
                for (int i = 0; i < arenaDefenderList.Count; i++) {
                    MonsterInfo monInfo = new MonsterInfo();
                    Ability ability = arenaDefenderList[i];
                    monInfo.monTag = ability.CharTag;
                    monInfo.monItem = string.Empty;
                    monInfo.monNo = ability.mInfo.CharNo;
                    monInfo.monType = ENUM_MONSTER_TYPE.ARENA_BATTLE;
                    monInfo.monPower = ability.Power;
                    monInfo.monStartHp = -1;
                    monInfo.monAttPowerful = 1.0f;
                    monInfo.monDefPowerful = 1.0f;
                    monInfo.monHpPowerful = 1.0f;
                    monInfo.monIncomeStage = 1;

                    setReadyMonsterAdd(monInfo);
                }
                break;

            // 데모 몬스터 배틀
            case BattleStageMode.DEMO_CREATURE:
                // Turns off auto mode and queues three fixed wave-1 entries. They differ only in
                // creature number and power, and all three use an HP multiplier of 100.0.
                SingleInstance<GameManager>.Instance.IsAutoStatus = false;

                MonsterInfo monInfo1 = new MonsterInfo();
                monInfo1.monTag = 0;
                monInfo1.monItem = null;
                monInfo1.monNo = 1001;
                monInfo1.monType = ENUM_MONSTER_TYPE.DEMO_MONSTER;
                monInfo1.monPower = 110;
                monInfo1.monAttPowerful = 1.0f;
                monInfo1.monDefPowerful = 1.0f;
                monInfo1.monHpPowerful = 100.0f;
                monInfo1.monIncomeStage = 1;

                MonsterInfo monInfo2 = new MonsterInfo();
                monInfo2.monTag = 0;
                monInfo2.monItem = null;
                monInfo2.monNo = 1001;
                monInfo2.monType = ENUM_MONSTER_TYPE.DEMO_MONSTER;
                monInfo2.monPower = 1;
                monInfo2.monAttPowerful = 1.0f;
                monInfo2.monDefPowerful = 1.0f;
                monInfo2.monHpPowerful = 100.0f;
                monInfo2.monIncomeStage = 1;

                MonsterInfo monInfo3 = new MonsterInfo();
                monInfo3.monTag = 0;
                monInfo3.monItem = null;
                monInfo3.monNo = 1002;
                monInfo3.monType = ENUM_MONSTER_TYPE.DEMO_MONSTER;
                monInfo3.monPower = 1;
                monInfo3.monAttPowerful = 1.0f;
                monInfo3.monDefPowerful = 1.0f;
                monInfo3.monHpPowerful = 100.0f;
                monInfo3.monIncomeStage = 1;

                // All three entries share monTag 0, so each removeReadyMonster(0) call removes
                // only the first of them still queued.
                setReadyMonsterAdd(monInfo1);
                setReadyMonsterAdd(monInfo2);
                setReadyMonsterAdd(monInfo3);
                break;

            // 테스트 모드(개발용)
            case BattleStageMode.TEST_MODE:
                // Turns off auto mode and queues one wave-1 entry for each nonzero number in
                // PlayGameManager.TestMonsterNo, skipping zero slots. For example, {5, 0, 7}
                // queues two entries.
                SingleInstance<GameManager>.Instance.IsAutoStatus = false;
                for (int i = 0; i < SingleInstance<PlayGameManager>.Instance.TestMonsterNo.Length; i++) {
                    int monsterNo = SingleInstance<PlayGameManager>.Instance.TestMonsterNo[i];
                    if (monsterNo != 0) {
                        MonsterInfo testInfo = new MonsterInfo();

                        testInfo.monNo = monsterNo;
                        testInfo.monType = ENUM_MONSTER_TYPE.DEMO_MONSTER;
                        testInfo.monPower = 1;
                        testInfo.monAttPowerful = 1.0f;
                        testInfo.monDefPowerful = 1.0f;
                        testInfo.monHpPowerful = 1.0f;
                        testInfo.monIncomeStage = 1;
                        testInfo.monTag = 0;
						testInfo.monItem = null;
						setReadyMonsterAdd(testInfo);
                    }
                }
                break;
        }

        // Server data is applied after the local switch, so in a versus mode it adds to the
        // entries built above.
        if (data != null) {
            responseBattleData(data);
        }
    }

    /// <summary>
    /// Single path for queuing an enemy: marks giants by creature number, appends the entry, and
    /// raises totalWaveCount to the entry's wave when that is higher. Entries with monIncomeStage
    /// 1, 3, 2 leave totalWaveCount at 3.
    /// </summary>
    private void setReadyMonsterAdd(MonsterInfo monInfo) {
        monInfo.isGiant = CheckGiantNo(monInfo.monNo);
        readyMonsterList.Add(monInfo);
        if (totalWaveCount <= monInfo.monIncomeStage) {
            totalWaveCount = monInfo.monIncomeStage;
        }
    }

    /// <summary>
    /// Returns true for creature numbers 901 through 999 and for 2000. Because both bounds of the
    /// range are exclusive, 900 and 1000 return false.
    /// </summary>
    public bool CheckGiantNo(int no) {
        bool isStatus = false;

        if ((no > 900 && no < 1000)
            || no == 2000) {
            isStatus = true;
        }

        return isStatus;
    }

    /// <summary>
    /// Reads enemies from a server reply. A stage object takes priority, and pvp_target is read
    /// only when stage is absent. battle_friend and the gate defense duplication are handled
    /// afterwards in both cases.
    /// </summary>
    public void responseBattleData(JSONNode data) {
        if (data["stage"] != null) {
            // stages is a list of waves, each a list of entry arrays. Wave index i becomes
            // monIncomeStage i + 1, so the first list is wave 1.
            JSONNode stageList = data["stage"]["stages"];
            JSONNode powerfulRatio = data["stage"]["weight"];
            for (int i = 0; i < stageList.Count; i++) {
                JSONNode waveList = stageList[i];                
                for (int j = 0; j < waveList.Count; j++) {
                    MonsterInfo monInfo = new MonsterInfo();
                    // Each entry is a positional array: [0] tag, [1] item, [2] creature number,
                    // [3] monster type, [4] power, [5] start HP.
                    monInfo.monTag = waveList[j][0].AsInt;
                    monInfo.monItem = waveList[j][1];
                    monInfo.monNo = waveList[j][2].AsInt;
                    monInfo.monType = (ENUM_MONSTER_TYPE)waveList[j][3].AsInt;
                    monInfo.monPower = waveList[j][4].AsInt;
                    monInfo.monStartHp = waveList[j][5].AsInt;

                    // weight is indexed by the monster type's integer value and holds the attack,
                    // defense and HP multipliers in that order; type 2 reads weight[2][0], [1] and
                    // [2]. Without weight, all three multipliers are 1.0.
                    if (powerfulRatio != null) {
                        monInfo.monAttPowerful = powerfulRatio[(int)monInfo.monType][0].AsFloat;
                        monInfo.monDefPowerful = powerfulRatio[(int)monInfo.monType][1].AsFloat;
                        monInfo.monHpPowerful = powerfulRatio[(int)monInfo.monType][2].AsFloat;
                    } else {
                        monInfo.monAttPowerful = 1.0F;
                        monInfo.monDefPowerful = 1.0F;
                        monInfo.monHpPowerful = 1.0F;
                    }
                    monInfo.monIncomeStage = i + 1;

                    setReadyMonsterAdd(monInfo);
                }
            }
        } else if (data["pvp_target"] != null) {
            // Rebuilds the opponent from JSON and replaces userPvpPlayer. The team selected by the
            // current teamType becomes the enemy roster.
            User targetUser = new User();
            targetUser.setJsonData(data["pvp_target"]);
            SingleInstance<BattleStageManager>.Instance.userPvpPlayer = targetUser;

            List<Ability> enemyUserAbilityList = targetUser.Bag.SelectCreatureList(teamType);

            // 웨이브는 항상 1
            for (int i = 0; i < 1; i++) {
                for (int j = 0; j < enemyUserAbilityList.Count; j++) {
                    MonsterInfo monInfo = new MonsterInfo();
                    Ability ability = enemyUserAbilityList[j];
                    monInfo.monTag = ability.CharTag;
                    monInfo.monItem = string.Empty;
                    monInfo.monNo = ability.mInfo.CharNo;
                    // Entries from pvp_target are typed ARENA_BATTLE whatever the stageMode is.
                    monInfo.monType = ENUM_MONSTER_TYPE.ARENA_BATTLE;
                    Debug.LogError("monInfo.monType = " + monInfo.monType);
                    monInfo.monPower = ability.Power;
                    monInfo.monStartHp = -1;
                    monInfo.monAttPowerful = 1.0F;
                    monInfo.monDefPowerful = 1.0F;
                    monInfo.monHpPowerful = 1.0F;
                    monInfo.monIncomeStage = i + 1;

                    setReadyMonsterAdd(monInfo);
                }
            }
        }

        // Keeps only the first creature of the friend's PVE_1 team. That team must hold at least
        // one creature, because index 0 is read directly.
        if (data["battle_friend"] != null) {
            User friendUser = new User();
            friendUser.setJsonData(data["battle_friend"]);
            SingleInstance<BattleStageManager>.Instance.friendAbility = friendUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.PVE_1)[0];
        }

        // In gate defense, tags continue from the last queued entry and the first four entries are
        // queued again under the new tags, keeping their waves. This needs at least four entries:
        // a last tag of 10 gives tags 11, 12, 13 and 14.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
            case BattleStageMode.GATE_DEFENSE:
                int tag = readyMonsterList[readyMonsterList.Count - 1].monTag + 1;

                for (int i = 0; i < 1; i++) {
                    for (int j = 0; j < 4; j++) {
                        MonsterInfo monInfo = new MonsterInfo();
                        monInfo = readyMonsterList[j];
                        monInfo.monTag = tag;
                        tag++;
                        setReadyMonsterAdd(monInfo);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shows or hides the touch-blocking popup. When turned on, the prefab is loaded once and
    /// passed to PopupManager.addPopup. When turned off, the PopupScript is searched from
    /// touchPreventObj upward and removed, then the reference is cleared.
    /// </summary>
    public void setPreventTouchOn(bool isOn) {
        if (touchPreventObj == null) {
            touchPreventObj = (Resources.Load("Prefabs/PlayGame/BattleTouchObj") as GameObject);
        }

        isTouchPreventStatus = isOn;
        if (isTouchPreventStatus) {
            SingleInstance<PopupManager>.Instance.addPopup(touchPreventObj, true, true, false);
        } else {
            PopupScript script = NGUITools.FindInParents<PopupScript>(touchPreventObj);
            SingleInstance<PopupManager>.Instance.removePopup(script, false);
            touchPreventObj = null;
        }
    }

    /// <summary>
    /// Returns 1 in every case.
    /// </summary>
    public int getSpawnBasicDelay() {
        int spawnTime = 1;
        if (spawnTime <= 0) {
            spawnTime = 1;
        }
        return spawnTime;
    }

    #region Monster Info Methods
    /// <summary>
    /// Each registered monster counts toward TotalMonsterCount, which GetSelectedMonster checks
    /// against DeadMonsterCount.
    /// </summary>
    public void AddMonsterInfo(MonsterInfo info) {
        TotalMonsterCount++;
        monsterInfoList.Add(info);
    }

    public List<MonsterInfo> GetMonsterInfos() {
        return monsterInfoList;
    }

    /// <summary>
    /// Resets the registry, both counters and both spawn queues together, so spawning for a new set
    /// starts from empty.
    /// </summary>
    public void ClecrMonsterInfo() {
        monsterInfoList.Clear();
        TotalMonsterCount = 0;
        DeadMonsterCount = 0;

        normalMonsterList.Clear();
        bossMonsterList.Clear();
    }

    /// <summary>
    /// Rebuilds the spawn queues from CreateCharacterManager's creatures for the given wave and
    /// keeps their list order. Null slots are skipped, and each creature goes to the boss queue
    /// when its MonsterScript has isBoss set, otherwise to the normal queue.
    /// </summary>
    public void setInfoMonsters(int waveCount) {
        normalMonsterList.Clear();
        bossMonsterList.Clear();

        List<CreatureBasic> targetList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(waveCount);
        for (int i = 0; i < targetList.Count; i++) {
            CreatureBasic obj = targetList[i];
            if (obj != null) {
                MonsterScript monScript = obj.creatureMonsterScript;
                // The creature is read back through a WeakReference while obj still holds it, so
                // objLocal is that same creature.
                WeakReference target = new WeakReference(obj);
                CreatureBasic objLocal = target.Target as CreatureBasic;
                if (monScript.isBoss) {
                    bossMonsterList.Add(objLocal);
                } else {
                    normalMonsterList.Add(objLocal);
                }
            }
        }
    }

    /// <summary>
    /// Returns the next creatures to spawn in a two-slot array, or null once DeadMonsterCount
    /// reaches TotalMonsterCount. Normal monsters come out one per call from the front of their
    /// queue. Bosses come out only when the normal queue is empty, up to two per call. With three
    /// normals and two bosses, calls return [n1,null], [n2,null], [n3,null], then [b1,b2].
    /// </summary>
    public CreatureBasic[] GetSelectedMonster() {
        if (DeadMonsterCount >= TotalMonsterCount) {
            return null; // All monster is dead
        }

        CreatureBasic[] spawnMonster = new CreatureBasic[2];
        spawnMonster[0] = null;
        spawnMonster[1] = null;

        // Boss spawning is chosen only when at least one boss is queued and no normal monster is
        // left.
        bool isfirstBossSpawnStatus = false;        
        if (bossMonsterList.Count > 0 && normalMonsterList.Count == 0) {
            isfirstBossSpawnStatus = true;
        }

        if (!isfirstBossSpawnStatus && normalMonsterList.Count > 0) {
            spawnMonster[0] = normalMonsterList[0];
            normalMonsterList.Remove(spawnMonster[0]);
        }

        // Boss monster spawns
        if (isfirstBossSpawnStatus) {
            CreatureBasic tempObj1 = null;
            CreatureBasic tempObj2 = null;
            int bossSpawnCount = 0;
            // Walks the boss queue in order and picks the first two non-null entries whose isBoss
            // flag is set; all others stay queued.
            foreach (CreatureBasic obj in bossMonsterList) {
                if (obj != null) {
                    MonsterScript monScript = obj.creatureMonsterScript;
                    if (monScript.isBoss && tempObj1 == null) {
                        tempObj1 = obj;
                        bossSpawnCount++;
                    } else if (monScript.isBoss && tempObj2 == null) {
                        tempObj2 = obj;
                        bossSpawnCount++;
                    }
                }
            }
            // Chosen bosses leave the queue, so the next call does not hand them out again.
            if (tempObj1 != null) {
                bossMonsterList.Remove(tempObj1);
            }
            if (tempObj2 != null) {
                bossMonsterList.Remove(tempObj2);
            }
            // Chosen creatures are marked isSpawned. When only one boss was found, slot 1 stays
            // null.
            if (bossSpawnCount == 2) {
                spawnMonster[0] = tempObj1;
                spawnMonster[1] = tempObj2;
                tempObj1.creatureMonsterScript.isSpawned = true;
                if (tempObj2 != null) {
                    tempObj2.creatureMonsterScript.isSpawned = true;
                }
            } else if (bossSpawnCount == 1) {
                spawnMonster[0] = tempObj1;
                tempObj1.creatureMonsterScript.isSpawned = true;
            }
        } else {
            // The normal path marks only slot 0. When both queues are empty, an array of two nulls
            // is still returned while monsters remain alive.
            if (spawnMonster[0] != null) {
                spawnMonster[0].creatureMonsterScript.isSpawned = true;
            }
        }
        return spawnMonster;
    }
    #endregion

    #region Requst Network Finish
    /// <summary>
    /// Builds one JSON value of the stage result by key: tags of killed enemies, the clear time in
    /// seconds, or the list of grade codes earned.
    /// </summary>
    JSONNode CheckParamsInfo(string infoType, bool lastComma = true) {
        string returnParams = string.Empty;
        switch (infoType) {
            case "clear_monsters":
                JSONArray jsonArr = new JSONArray();
                for (int i = 0; i < SingleInstance<BattleStageManager>.Instance.clearMonsterList.Count; i++) {
                    MonsterInfo monInfo = SingleInstance<BattleStageManager>.Instance.clearMonsterList[i];
                    // Only monTag is sent for each kill, in the order kills were recorded.
                    JSONData jsonData = new JSONData(monInfo.monTag);
                    jsonArr.Add(string.Empty, jsonData);
                }
                return jsonArr;

            case "clear_time":
                int clearTime = 0;
                switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
                    case BattleStageMode.ADVENTURE:
                        // In adventure mode the time left on the timer is sent. Splitting it into
                        // minutes and seconds and recombining gives the same number: 125 becomes
                        // min 2 and sec 5, then 2 * 60 + 5 = 125.
                        int min = SingleInstance<BattleDataManager>.Instance.getSceneControl().battleTimer.NowTimeLeft;
                        int sec = (min % 60);
                        min = min / 60;
                        clearTime = (min * 60) + sec;
                        break;

                    default:
                        // Other modes send the elapsed duration timer, truncated to whole seconds.
                        clearTime = (int)SingleInstance<BattleDataManager>.Instance.getSceneControl().battleDurationTimer;
                        break;
                }

                // The duration timer is zeroed after it is read, in every mode, so building
                // clear_time a second time in a non-adventure mode sends 0.
                SingleInstance<BattleDataManager>.Instance.getSceneControl().battleDurationTimer = 0.0f;
                return new JSONData(clearTime);

            // Adds a code when star check 1 is met and another when star check 2 is met, and
            // always adds the third code, so the array holds one to three strings.
            case "clear_grade":
                JSONArray jsonClearGradeArr = new JSONArray();
                if (SingleInstance<BattleDataManager>.Instance.GetStageStarInfo(1)) {
                    JSONData jsonDarkness = new JSONData("n_d");
                    jsonClearGradeArr.Add(jsonDarkness);
                }

                if (SingleInstance<BattleDataManager>.Instance.GetStageStarInfo(2)) {
                    JSONData jsonTimeAttack = new JSONData("t_a");
                    jsonClearGradeArr.Add(jsonTimeAttack);
                }

                JSONData jsonSurvival = new JSONData("s_c");
                jsonClearGradeArr.Add(jsonSurvival);
                return jsonClearGradeArr;

            default:
                return JSONNode.Parse(returnParams);
        }
    }

    /// <summary>
    /// Fills parameters for the given mode. The JSON holding clear_time is built first in every
    /// mode, which also zeroes the duration timer, but it is attached as stage_datas only for
    /// adventure and giant battles. Dictionary.Add throws on a repeated key, so each call needs a
    /// fresh dictionary.
    /// </summary>
    void SendParamsInfo(BattleStageMode mode, ref Dictionary<string, string> parameters) {
        // 클리어 타임은 모든 모드에서 전송한다.
        JSONClass jsonClass = new JSONClass();
        jsonClass.Add("clear_time", CheckParamsInfo("clear_time"));

        switch (mode) {
            // 어드벤처
            case BattleStageMode.ADVENTURE:
                jsonClass.Add("clear_monsters", CheckParamsInfo("clear_monsters"));
                jsonClass.Add("clear_grade", CheckParamsInfo("clear_grade"));
                parameters.Add("stage_datas", jsonClass.ToString());
                break;

            // 아레나 배틀
            case BattleStageMode.ARENA_BATTLE:
            case BattleStageMode.RUMBLE_BATTLE:
                // Win sends 1 and draw sends 2; a loss or any other result keeps 0.
                int isWin = 0;
                switch (SingleInstance<BattleDataManager>.Instance.IsBattleResultStatus) {
                    case BattleDataManager.ENUM_BATTLE_RESULT.WIN:
                        isWin = 1;
                        break;
                    case BattleDataManager.ENUM_BATTLE_RESULT.DRAW:
                        isWin = 2; // is_win 에 2가 들어오면 DRAW로 판정
                        break;
                }

                parameters.Add("is_win", CommonNew.StrBuilder.AppendFormat("{0}", isWin).ToString());
                break;

            // 길드 난투전
            case BattleStageMode.GUILD_GREAT_BATTLE:
                // A draw leaves the value at 0 like a loss, so only a win sends 1.
                int isWinGuildNantooResult = 0;
                BattleDataManager.ENUM_BATTLE_RESULT resultStatus = SingleInstance<BattleDataManager>.Instance.IsBattleResultStatus;
                switch (resultStatus) {
                    case BattleDataManager.ENUM_BATTLE_RESULT.WIN:
                        isWinGuildNantooResult = 1;
                        break;

                    case BattleDataManager.ENUM_BATTLE_RESULT.DRAW:
                        break;
                }

                parameters.Add("is_win", CommonNew.StrBuilder.AppendFormat("{0}", isWinGuildNantooResult).ToString());
                break;

            // 자이언트 배틀
            case BattleStageMode.GIANT_BATTLE:
                // 자이언트의 체력 정보가 추가됨 ( 자이언트의 정보만 보내는 것으로 다시 결정 - 전투 시작시 가득차고 동일할 수 있기 때문에 )
                int giantNowHp = 0;

                // Scans the creatures from getKindCreatures(false) for giants and sends the HP of
                // the last giant found. A negative HP sends 0 and stops the scan: giants at 300
                // then 200 send 200, and giants at 300 then -5 send 0.
                List<CreatureBasic> giantCreatures = SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(false);
                for (int i = 0; i < giantCreatures.Count; i++) {
                    CreatureBasic giant = giantCreatures[i];
                    if (giant != null && giant.isGiantCreature) {
                        giantNowHp = giant.battleOrigin.hp;
                        if (giant.battleOrigin.hp < 0) {
                            giantNowHp = 0;
                            break;
                        }
                    }
                }
                parameters.Add("giant_now_hp", giantNowHp.ToString());
                parameters.Add("stage_datas", jsonClass.ToString());
                break;

            // 게이트 디펜드
            case BattleStageMode.GATE_DEFENSE:
                // is_next is "1" unless the gate data for the player's current GateNo is marked as
                // the last gate.
                GateDefence gateDefence = new GateDefence(ClientDataManager.Instance.getGateDefenceData(MonoSingleInstance<AccountManager>.Instance.Player.GateNo));
                parameters.Add("is_next", gateDefence.IsLast ? "0" : "1");
                break;
        }
    }

    /// <summary>
    /// Each Request...FinishNetwork method runs the same steps in order: store the caller's
    /// delegate, choose its reply handler, build the parameters for its fixed mode, then call
    /// requestApi. The delegate is stored before the request, because the handler calls
    /// outResponseFinish directly.
    /// </summary>
    public void RequestStageFinishNetwork(BattleResponseDelegate responseNetworkFinish) {
        this.outResponseFinish = responseNetworkFinish;
        innerResponseFinish = responseBattleStageNetwork;

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        SendParamsInfo(BattleStageMode.ADVENTURE, ref parameters);

        SingleInstance<NetworkManager>.Instance.requestApi("game_battle/battle_stage_end.php", parameters, innerResponseFinish);
    }

    /// <summary>
    /// Same sequence for giant battles: giant_now_hp and stage_datas are sent, and the reply
    /// handler also takes a snapshot of the reward items.
    /// </summary>
    public void RequestGiantBattleFinishNetwork(BattleResponseDelegate responseNetworkFinish) {
        this.outResponseFinish = responseNetworkFinish;
        innerResponseFinish = responseGiantBattleNetwork;

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        SendParamsInfo(BattleStageMode.GIANT_BATTLE, ref parameters);

        SingleInstance<NetworkManager>.Instance.requestApi("game_battle_giant/battle_giant_end.php", parameters, innerResponseFinish);
    }

    /// <summary>
    /// Used for arena results: of the parameters, only is_win is sent.
    /// </summary>
    public void RequestPvpResultNetwork(BattleResponseDelegate responseNetworkFinish) {
        this.outResponseFinish = responseNetworkFinish;
        innerResponseFinish = responsePvpResult;

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        SendParamsInfo(BattleStageMode.ARENA_BATTLE, ref parameters);

        SingleInstance<NetworkManager>.Instance.requestApi("game_battle_arena/battle_arena_result.php", parameters, innerResponseFinish);
    }

    /// <summary>
    /// Uses the same is_win encoding as the arena. Its reply handler also resets the player's
    /// rumble team positions.
    /// </summary>
    public void RequestRumbleBattleFinishNetwork(BattleResponseDelegate responseNetworkFinish) {
        this.outResponseFinish = responseNetworkFinish;
        innerResponseFinish = responseRumbleBattleResult;

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        SendParamsInfo(BattleStageMode.RUMBLE_BATTLE, ref parameters);

        SingleInstance<NetworkManager>.Instance.requestApi("game_royal_rumble/royal_rumble_result.php", parameters, innerResponseFinish);
    }

    /// <summary>
    /// Sends is_win, which is 1 only for a win.
    /// </summary>
    public void RequestGuildGreatBattleFinishNetwork(BattleResponseDelegate responseNetworkFinish) {
        this.outResponseFinish = responseNetworkFinish;
        innerResponseFinish = responseGuildGreatBattleResult;

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        SendParamsInfo(BattleStageMode.GUILD_GREAT_BATTLE, ref parameters);

        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_result.php", parameters, innerResponseFinish);
    }

    /// <summary>
    /// Sends is_next. The reply handler may show an error popup instead of calling the delegate.
    /// </summary>
    public void RequestGateDefenseFinishNetwork(BattleResponseDelegate responseNetworkFinish) {
        this.outResponseFinish = responseNetworkFinish;
        innerResponseFinish = responseGateDefenseResult;

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        SendParamsInfo(BattleStageMode.GATE_DEFENSE, ref parameters);

        SingleInstance<NetworkManager>.Instance.requestApi("game_battle_gate_defence/gate_defence_result.php", parameters, innerResponseFinish);
    }
    #endregion

    #region Response Network Finish
    /// <summary>
    /// Sets every creature of the player's RUMBLE_BATTLE team to team position 0, then stores the
    /// reply and notifies the caller.
    /// </summary>
    void responseRumbleBattleResult(JSONNode data) {
        List<Ability> aliaceAbilityList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE);
        for (int i = 0; i < aliaceAbilityList.Count; i++) {
            aliaceAbilityList[i].setCreatureTeamPos(ENUM_TEAM_TYPE.RUMBLE_BATTLE, 0);
        }

        SingleInstance<PlayGameManager>.Instance.jsonNode = data;
        outResponseFinish();
    }

    /// <summary>
    /// Stores the raw reply on PlayGameManager.jsonNode and hands control back through the stored
    /// delegate.
    /// </summary>
    void responseGuildGreatBattleResult(JSONNode data) {
        SingleInstance<PlayGameManager>.Instance.jsonNode = data;
        outResponseFinish();
    }

    void responsePvpResult(JSONNode data) {
        SingleInstance<PlayGameManager>.Instance.jsonNode = data;
        outResponseFinish();
    }

    void responseTowerResult(JSONNode data) {
        SingleInstance<PlayGameManager>.Instance.jsonNode = data;
        outResponseFinish();
    }

    /// <summary>
    /// Stores the reply and copies the bag's GetEachObjs into stageRewardItems before notifying, so
    /// the rewards are already in place when the callback runs.
    /// </summary>
    void responseBattleStageNetwork(JSONNode data) {
        SingleInstance<PlayGameManager>.Instance.jsonNode = data;

        stageRewardItems.Clear();

        for (int i = 0; i < MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetEachObjs.Count; i++) {
            stageRewardItems.Add(MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetEachObjs[i]);
        }

        outResponseFinish();
    }

    /// <summary>
    /// Same as the adventure handler: stores the reply, copies the reward objects, then notifies.
    /// </summary>
    void responseGiantBattleNetwork(JSONNode data) {
        SingleInstance<PlayGameManager>.Instance.jsonNode = data;

        stageRewardItems.Clear();

        for (int i = 0; i < MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetEachObjs.Count; i++) {
            stageRewardItems.Add(MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetEachObjs[i]);
        }

        outResponseFinish();
    }

    void responseInfiniteBossResult(JSONNode data) {
        SingleInstance<PlayGameManager>.Instance.jsonNode = data;
        outResponseFinish();
    }

    /// <summary>
    /// A reply with an error key shows a message popup whose exit leaves play through
    /// SetPlayGameExit(false). On that path outResponseFinish is not called.
    /// </summary>
    void responseGateDefenseResult(JSONNode data) {
        if (data["error"] != null) {
            Popup_Message popup = PopupInstance<Popup_Message>.Show();
            popup.setMessage(SingleInstance<StringManager>.Instance.getString("GateDefenceDailyRessetErrorMessage"));
            popup.exitCallback = responseGateDefenseResultError;
        } else {
            SingleInstance<PlayGameManager>.Instance.jsonNode = data;
            outResponseFinish();
        }
    }

    /// <summary>
    /// Exit callback of the gate defense error popup.
    /// </summary>
    private void responseGateDefenseResultError() {
        SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
    }
    #endregion    

    /// <summary>
    /// Moves the first queued entry with the given tag to clearMonsterList. The loop breaks right
    /// after the removal, so changing the list does not disturb the iteration. An unknown tag
    /// changes nothing, and each duplicate tag needs its own call.
    /// </summary>
    public void removeReadyMonster(int tag) {
        for (int i = 0; i < SingleInstance<BattleStageManager>.Instance.readyMonsterList.Count; i++) {
            MonsterInfo monInfo = SingleInstance<BattleStageManager>.Instance.readyMonsterList[i];
            if (tag == monInfo.monTag) {
                clearMonsterList.Add(monInfo);
                SingleInstance<BattleStageManager>.Instance.readyMonsterList.Remove(monInfo);
                break;
            }
        }
    }

    /// <summary>
    /// Returns true when every creature of the current wave is dead. It also returns true when that
    /// wave's list is null or empty.
    /// </summary>
    public bool isWaveMonsterAllDead() {
        bool returnStatus = true;

        int currentWaveNo = SingleInstance<BattleStageManager>.Instance.BattleWaveNo;
        List<CreatureBasic> monsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(currentWaveNo);
        if (monsterList != null) {
            for (int i = 0; i < monsterList.Count; i++) {
                if (monsterList[i].IsDead == false) {
                    returnStatus = false;
                    break;
                }
            }
        }

        return returnStatus;
    }

    /// <summary>
    /// Turns off auto control and movement for each player creature, indexed 1 through the creature
    /// count, and for the giant when its object is active. A creature must exist at every index,
    /// because each one is used directly.
    /// </summary>
    private void SetAlianceCreaturesStop() {
        int characterCreatureCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount();

        for (int p = 0; p < characterCreatureCount; p++) {
            CreatureBasic creature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(p + 1);
            creature.AutoControl(false);
            creature.SetMove(DIRECTION.NONE);
        }

        CreatureBasic giant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature();
        if (giant != null && giant.cachedGameObject.activeSelf) {
            giant.AutoControl(false);
            giant.SetMove(DIRECTION.NONE);
        }
    }

    /// <summary>
    /// Switches off giant mode for the left or right giant whose remaining giant duration has
    /// reached 0 or below, then clears the camera's auto target.
    /// </summary>
    private void CheckGiantTimeOverStatus() {
        SceneControl sceneControl = SingleInstance<BattleDataManager>.Instance.getSceneControl();
        CreatureBasic giantLeftObj = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature();
        CreatureBasic giantRightObj = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(false);

        if (giantLeftObj != null && giantLeftObj.isGiantModeOn && giantLeftObj.summonGiantTimerInfo.giantDurationTime <= 0.0f) {
            sceneControl.GiantBattleOff(giantLeftObj);
        }
        if (giantRightObj != null && giantRightObj.isGiantModeOn && giantRightObj.summonGiantTimerInfo.giantDurationTime <= 0.0f) {
            sceneControl.GiantBattleOff(giantRightObj);
        }
        sceneControl.setAutoTargetCamera(false, null);
    }

    /// <summary>
    /// Halts the battle when a wave ends. It returns at once when play is off. Otherwise it stops
    /// the duration timer, removes freeze and stun from active living creatures, halts movement,
    /// stops the battle timer and the player creatures, and ends battle status except during
    /// scenario 0 step 8.
    /// </summary>
    public void SetWaveFinishStatus() {
		if (!SingleInstance<PlayGameManager>.Instance.isPlayGameOn) {
			return;
		}

		SingleInstance<BattleDataManager>.Instance.getSceneControl().SetChackBattleDurationTimer(false);
        // Wave 0 is requested here. If any creature in that list is still alive, giants whose time
        // has run out are switched off.
        List<CreatureBasic> monsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
        bool finalWaveCreatureDeaths = true;
        for (int i = 0; i < monsterList.Count; i++) {
            if (monsterList[i].IsDead == false) {
                finalWaveCreatureDeaths = false;
                break;
            }
        }

        // 최종 웨이브 구간에서 보스 몬스터 1마리 이상이 죽지 않은 경우에만 체크
        if (finalWaveCreatureDeaths == false) {
            CheckGiantTimeOverStatus();
        }

        // BattleManager 내 Pulling 된 Creature 와 SceneControl 내 Creature 리스트는 다름에 주의 할 것
        List<CreatureBasic> allCreatures = new List<CreatureBasic>(SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().Values);
        for (int i = 0; i < allCreatures.Count; i++) {
            CreatureBasic obj = allCreatures[i];
            if (obj != null) {
                if (obj.cachedGameObject.activeSelf && !obj.IsDead) {
                    if (obj.isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_FREEZ)) {
                        obj.setRemoveEtcOption(ENUM_ETC_OPTION.DEBUFF_FREEZ);
                    }

                    if (obj.isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_STUN)) {
                        obj.setRemoveEtcOption(ENUM_ETC_OPTION.DEBUFF_STUN);
                    }

                    // Creatures without the idle-action flags are stopped explicitly.
                    if (!obj.IsCreatureFlagContain(CreaturePlayFlag.Flag_Sum_FlagIsAbleIdleAction)) {
                        obj.SetMove(DIRECTION.NONE);
                    }
                }
            }
        }

        if(battleTimer != null)
            battleTimer.setStop();

        getSceneControl().followCamera.isFollowMarginFree = true;
        SetAlianceCreaturesStop();

        bool isLastWaveReset = true;

		// During scenario 0 step 8, the alliance battle status and isBattleStatus stay on.
		if (MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo == 0 && 
			MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo == 8) {
			isLastWaveReset = false;
		}

        if (isLastWaveReset) {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().setAlianceBattleStatus(false);
            SingleInstance<BattleDataManager>.Instance.isBattleStatus = false;
        }

        // If any creature's skill button is still pressed when the wave ends, the global time
        // scale is set back to 1.0.
        if (SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer != null) {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.SetButtonPushStatus(false);
            for (int i = 0; i < SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceCreatureList.Count; i++) {
                InterfaceBasic interfaceObj = SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceCreatureList[i];
                if (interfaceObj.skillButton.state == UIButtonColor.State.Pressed) {
                    SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1.0F;
                    break;
                }
            }
        }
    }

    //웨이브 클리어 후 다음 웨이브 위치로 이동 - 캐릭터 Position 해주기
    public Vector3 readyMovoNextSubStagePos(int chaPosNo) {
        // Slots are numbered from 1. Slot 1 sits at the wave's basic spawn point, and each later
        // slot is 100 units further toward negative x, so slot 3 gives spawn.x - 200. BattleWaveNo
        // is read at call time, so setNextBattleMoving calls this after incrementing it.
        chaPosNo--;
        float xIntval = 100.0f;
        Vector3 movePos = SingleInstance<BattleDataManager>.Instance.getBasicSpawnPos(BattleWaveNo);
        movePos.x += -xIntval * chaPosNo;
        return movePos;
    }

    public SceneControl getSceneControl() {
        return SingleInstance<BattleDataManager>.Instance.getSceneControl();
    }

    /// <summary>
    /// Clears pending actions of every non-null character, then removes all thrown objects from the
    /// scene.
    /// </summary>
    public void ClearCreaturesActions(DIRECTION moveDirect = DIRECTION.NONE) {
        List<CreatureBasic> charList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
        for (int i = 0; i < charList.Count; i++) {
            CreatureBasic obj = charList[i];
            if (obj != null) {
                obj.ClearCreatureAction();
            }
        }

        SingleInstance<BattleDataManager>.Instance.getSceneControl().ClearAllThrowObjs();
    }

    /// <summary>
    /// Advances to the next wave. BattleWaveNo is incremented before MonsterReady runs and before
    /// positions are computed, so both use the new wave. moveMaxCount is reset to 0 and then counts
    /// each creature sent moving, the giant included.
    /// </summary>
    public void setNextBattleMoving() {
        //자이언트 추종미니미 리셋
        GiantMinimi minimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi();
        if (minimi != null) {
            minimi.SetFollowRecover();
        }

        ClearCreaturesActions(DIRECTION.NONE);

        SingleInstance<BattleDataManager>.Instance.getSceneControl().SetUiShowControl(false, true);
        if (getSceneControl().waveArea != null && getSceneControl().waveArea.cachedGameObject.activeSelf) {
            getSceneControl().waveArea.setMoveNextArea();
        }

        BattleWaveNo++;

        getSceneControl().LimitAreaCached.cachedGameObject.SetActive(false);
        getSceneControl().moveMaxCount = 0;
        getSceneControl().characterEnter.MonsterReady(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);

        // 보스 등장 체크
        bool isBossWave = false;
        // The monster list with no wave argument is scanned for a BOSS type, which decides between
        // the boss text event and the next-in text event.
        List<CreatureBasic> monsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
        for (int i = 0; i < monsterList.Count; i++) {
            CreatureBasic monster = monsterList[i];
            if (monster.creatureMonsterScript.monType == ENUM_MONSTER_TYPE.BOSS) {
                isBossWave = true;
                break;
            }
        }

        CreatureBasic giantObj = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature();
        // A giant creature must exist here, because isGiantModeOn is read from it directly. In
        // giant mode it takes slot 1.
        if (giantObj.isGiantModeOn) {
            giantObj.basicPosition(BasicMovingType.NEXT_BATTLE, SingleInstance<BattleStageManager>.Instance.readyMovoNextSubStagePos(1), true);
            getSceneControl().moveMaxCount++;
        }

        // Only living creatures move, and each one uses its creature index as its slot, so gaps
        // left by dead creatures remain.
        int characterCreatureCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount();
        for (int p = 0; p < characterCreatureCount; p++) {
            CreatureBasic creature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(p + 1);

            if (creature != null && !creature.IsDead) {
                creature.basicPosition(BasicMovingType.NEXT_BATTLE, SingleInstance<BattleStageManager>.Instance.readyMovoNextSubStagePos(p + 1), true);
                getSceneControl().moveMaxCount++;
            }
        }

        if (isBossWave) {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().StartBattleTextEventInfo(BattleTextEvent.BATTLE_BOSS);
        }else {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().StartBattleTextEventInfo(BattleTextEvent.BATTLE_NEXT_IN);
        }
    }

    #region Prepare Play Game
    /// <summary>
    /// Appends addList to basicList, ordered by role when isSorting is set. The first pass takes
    /// none, tanker, fronter, minion, giant, exp bonus and limit break types; the second takes
    /// ranged and melee dealers; the third takes buffers and debuffers. Matched items are removed
    /// from addList, and any other type stays there and is not added. [dealer, tanker, buffer]
    /// becomes [tanker, dealer, buffer].
    /// </summary>
    void MergeAbilityListInfo(List<Ability> basicList, List<Ability> addList, bool isSorting = true) {
        if (isSorting) {
            for (int i = 0; i < addList.Count; i++) {
                Ability obj = addList[i];
                if (obj.mInfo.CharType == ENUM_CREATURE_TYPE.NONE || obj.mInfo.CharType == ENUM_CREATURE_TYPE.TANKER || obj.mInfo.CharType == ENUM_CREATURE_TYPE.FRONTER
                            || obj.mInfo.CharType == ENUM_CREATURE_TYPE.MINION
                            || obj.mInfo.CharType == ENUM_CREATURE_TYPE.GIANT
                            || obj.mInfo.CharType == ENUM_CREATURE_TYPE.EXP_BONUS
                            || obj.mInfo.CharType == ENUM_CREATURE_TYPE.LIMIT_BREAK) {
                    basicList.Add(obj);
                    // RemoveAt followed by i-- keeps the index on the element that moved into this
                    // slot.
                    addList.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < addList.Count; i++) {
                Ability obj = addList[i];
                if (obj.mInfo.CharType == ENUM_CREATURE_TYPE.RANGE_DEALER
                     || obj.mInfo.CharType == ENUM_CREATURE_TYPE.MILLE_DEALER
                     || obj.mInfo.CharType == ENUM_CREATURE_TYPE.EXP_BONUS
                     || obj.mInfo.CharType == ENUM_CREATURE_TYPE.LIMIT_BREAK ) {
                    basicList.Add(obj);
                    addList.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < addList.Count; i++) {
                Ability obj = addList[i];
                if (obj.mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_BUFFER || obj.mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER) {
                    basicList.Add(obj);
                    addList.RemoveAt(i);
                    i--;
                }
            }
        } else {
            // Unsorted mode copies every item in its given order and leaves addList as it was.
            for (int i = 0; i < addList.Count; i++) {
                basicList.Add(addList[i]);
            }
        }
    }

    /// <summary>
    /// Copies the list, so MergeAbilityListInfo can remove items without changing the source list.
    /// </summary>
    List<Ability> AddBattleReadyAbility(List<Ability> targetList) {
        List<Ability> returnList = new List<Ability>();

        for (int i = 0; i < targetList.Count; i++) {
            returnList.Add(targetList[i]);
        }

        return returnList;
    }

    /// <summary>
    /// Builds the player-side team. While scenario 0 is before step 11, a fixed team of three
    /// creatures at level 30 is used whatever the mode. Otherwise the team depends on the mode: the
    /// demo ability, PVE_1 for test mode, PVE_1 to PVE_3 for giant battles, and teamType for the
    /// rest.
    /// </summary>
    public List<Ability> CharacterReadyAbility() {
        List<Ability> userAbilityList = new List<Ability>();

        if (MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo == 0 &&
            MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo < 11) {
            Ability butcher = new Ability(4);
            butcher.mLevel.NowLevel = 30;
            butcher.updateStatus();

            Ability forester = new Ability(5);
            forester.mLevel.NowLevel = 30;
            forester.updateStatus();

			Ability fighter = new Ability(3006);
			// Rarity and level are set before updateStatus, so that call runs with both values in
			// place.
			fighter.CharUserRarity = 4;
            fighter.mLevel.NowLevel = 30;
			fighter.updateStatus();

			List<Ability> creatureAbilityList = new List<Ability>();
            creatureAbilityList.Add(butcher);
            creatureAbilityList.Add(forester);
			creatureAbilityList.Add(fighter);

			MergeAbilityListInfo(userAbilityList, AddBattleReadyAbility(creatureAbilityList), true);
        } else {
            switch (stageMode) {
				case BattleStageMode.DEMO_CREATURE:
                    List<Ability> demoAbilityList = new List<Ability>();
                    demoAbilityList.Add(SingleInstance<PlayGameManager>.Instance.demoAbility);					
					MergeAbilityListInfo(userAbilityList,AddBattleReadyAbility(demoAbilityList), true);
					break;
				case BattleStageMode.TEST_MODE:
					MergeAbilityListInfo(userAbilityList, AddBattleReadyAbility(MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.PVE_1)), true);
					break;
                case BattleStageMode.GIANT_BATTLE:
                    MergeAbilityListInfo(userAbilityList, AddBattleReadyAbility(MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.PVE_1)), true);
                    // Each team is sorted separately, so the result lists PVE_1 by role, then
                    // PVE_2, then PVE_3, rather than sorting all three together.
                    MergeAbilityListInfo(userAbilityList, AddBattleReadyAbility(MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.PVE_2)), true);
                    MergeAbilityListInfo(userAbilityList, AddBattleReadyAbility(MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.PVE_3)), true);
					break;
                case BattleStageMode.GUILD_GREAT_BATTLE:
                    MergeAbilityListInfo(userAbilityList, AddBattleReadyAbility(MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(SingleInstance<BattleStageManager>.Instance.teamType)), false); //정렬 없이 제작팀이 보낸 순서대로 보낸다.
                    break;
                default:
                    MergeAbilityListInfo(userAbilityList, AddBattleReadyAbility(MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(SingleInstance<BattleStageManager>.Instance.teamType)), true);
                    break;
			}
        }
        return userAbilityList;
    }


    /// <summary>
    /// Registers Spine data for the selected giant's summon effect and for a shared pupil effect,
    /// then preloads every battle participant. The effect name ends with the giant's creature
    /// number minus 900, so 905 gives the suffix 5.
    /// </summary>
    public void PreloadPlayGameDatas() {
        // 거인 스킬 이펙트
        int giantNo = MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant.UserCreature.mInfo.CharNo;
        giantNo -= 900; // SteinEye
        string preloadName = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_SteinEye_{0}", giantNo).ToString();
        string bundleName = CommonNew.StrBuilder.AppendFormat("giant_summon_effect4_{0}.skel", giantNo).ToString();
        SingleInstance<SpineManager>.Instance.SaveSpineData(preloadName, "SteinEye", "EffectAtlas", bundleName);

        // Stein Pupill Preload Create
        SingleInstance<SpineManager>.Instance.SaveSpineData("GiantSummonEffect_SteinPupill", "SteinPupill", "EffectAtlas", "giant_summon_stein_pupill.skel");

        PreloadAllCharacterDatas();
    }

    /// <summary>
    /// Rebuilds readyBattleCharacterAbility, then preloads bundles for each player creature and
    /// each queued enemy. ReadyBattleData must have filled readyMonsterList first, or no enemies
    /// are preloaded.
    /// </summary>
    void PreloadAllCharacterDatas() {
		readyBattleCharacterAbility.Clear();
        readyBattleCharacterAbility = CharacterReadyAbility();

        for (int i = 0; i < readyBattleCharacterAbility.Count; i++) {
            readySpineData(readyBattleCharacterAbility[i]);
        }
        
        for (int i = 0; i < readyMonsterList.Count; i++) {
            readySpineDataEnemy(readyMonsterList[i]);
        }
    }

    /// <summary>
    /// Preloads a creature's common bundle at its user rarity. In arena mode, its cut-in atlas is
    /// loaded as well.
    /// </summary>
    void readySpineData(Ability targetAbility) {
        int creatureNo = targetAbility.mInfo.CharNo;
        SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(creatureNo, targetAbility.CharUserRarity);

        switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
            case BattleStageMode.ARENA_BATTLE:
                // 가챠씬 바로 넘어가는 애니메이션에서, 로딩 UI Bundle 로딩이 해소 되지 않아 비정상 진입이 발생하는 문제 제거
                string cutInAtlasBundleName = CommonNew.StrBuilder.AppendFormat("CutIn_{0}_Atlas", creatureNo).ToString();
                MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(cutInAtlasBundleName, cutInAtlasBundleName);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Preloads each enemy's common bundle. Entries of BOSS type also load a battle illustration
    /// atlas named after their creature number.
    /// </summary>
    void readySpineDataEnemy(MonsterInfo info) {
        int creatureNo = info.monNo;

        // 소환 로딩 지연 시간을 줄이기 위해 체크하지 않고 Preload 한다.
        SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(info.monNo, 0); // 몬스터는 레어리티를 0로 전송한다.

        // boss Illust
        if (info.monType == ENUM_MONSTER_TYPE.BOSS) {
            string illustBundleName = CommonNew.StrBuilder.AppendFormat("IllustBattle_{0}_Atlas", creatureNo).ToString();
            MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(illustBundleName, illustBundleName);
        }
    }

    /// <summary>
    /// Loads a fixed set of shared UI atlases, the battle text Spine object, effect skeletons and
    /// sound bundles. None of them depends on the mode or the roster.
    /// </summary>
    public void PreLoadCommonDatas() {
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>("UI_GamePlay_RewardBox_Atlas", "UI_GamePlay_RewardBox_Atlas");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>("UI_GamePlay_V1_Atlas", "UI_GamePlay_V1_Atlas");
       
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("BattleTextEvent_Spine", "BattleTextEvent_Spine");

        // 공용 스피네 이펙트
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("CommonEffect_1", "EffectSkeletonData");

        // 캐릭터 공용 사운드 로딩
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>("Sound_GamePlay_Character_Common");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>("Sound_GamePlay_Basic");

        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>("Sound_BackGround_PlayGame_Basic");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_6", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_7", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_9", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_11", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_15", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_16", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_17", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_19", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_26", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_27", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_28", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_29", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_38", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_42", "EtcSkeletonData");
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_Common", "EtcSkeletonData");
    }
    #endregion

    /// <summary>
    /// When time runs out, blocks touch input and stops skill readiness. Every creature in the
    /// dictionary becomes immune to damage, and creatures whose object is active also lose auto
    /// control.
    /// </summary>
    public void TimeOverBattleStatus() {
        // 캐릭터 제어권 없음 처리
        SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.isPreventTouch = true;
        SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;
        List<CreatureBasic> charList = new List<CreatureBasic>(SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().Values);
        for (int i = 0; i < charList.Count; i++) {
            CreatureBasic charObj = charList[i];
            if (charObj.cachedGameObject != null && charObj.cachedGameObject.activeSelf) {
                charObj.AutoControl(false);
            }
            charObj.IsImmuneDamageStatus = true;
        }
    }
}
