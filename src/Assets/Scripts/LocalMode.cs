/// <summary>
/// 单机模式下本局的数据: 玩家出战信息, 关卡模式, 新手引导进度
/// </summary>
public class LocalMode : BaseSingletonClass<LocalMode>
{
    // 角色ID
    public enum ActorType
    {
        /// <summary>
        /// The enum values are the actor IDs, so casting 1002 or 1004 gives a named actor.
        /// </summary>
        YanShiSan = 1002,
        XiaoQing = 1004,
    }

    public class PlayerInfo
    {
        // 出战时使用的道具及其持续时间
        public class ItemTimer
        {
            public uint ItemID;
            public float Timer;
        }

        public uint LevelID;
        public ActorType Actor;
        public int WeaponID;
        public float HP;
        public float ATK;
        public float Def;
        public float Crit;
        public float ScoreAdd;
        public float CoinAdd;
        /// <summary>
        /// Both timers are created along with the info, so their fields start at zero instead of
        /// the references being null.
        /// </summary>
        public ItemTimer StartUseItem = new ItemTimer();
        public ItemTimer AddCoolingTime = new ItemTimer();
    }

    public PlayerInfo playerInfo = new PlayerInfo();

    public LevelType Level;

    public bool IsLevel;

    public uint NewGuideID;
}
