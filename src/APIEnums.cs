//1.Spin type of the player's next spin
public enum SpinType
{
    SPIN,
    FREESPIN,
    SUPERSPIN,
}

//2.Enemy action after a spin, sent by the server as 0, 1, 2
public enum EnemyAction
{
    NONE,
    ATTACK,
    HEAL,
}
