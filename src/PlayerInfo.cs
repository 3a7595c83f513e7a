/*
 * Account record with id, nickname, level, face id, serialized player data, and money starting at
 * 100.
 */
using UnityEngine;

public class PlayerInfo {
    public long id;
    public string nickname;
    /** 玩家等级 */
    public int level;
    /** 脸头像ID */
    public int face;
    /** 玩家数据  playerData对应的玩家对象的json序列化后的字符串*/
    public string playerData;

    public int money = 100;
}
