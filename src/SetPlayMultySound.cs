/*
 * When the state begins, starts the named audio through PlayMultyAudio, but only if the machine's
 * "Unit" entry is a BaseUnit with life zero or more. On every later frame, it stops that audio
 * once the unit is missing or its life is below zero.
 */
using FSM;

public class SetPlayMultySound : CustomAction
{
    public string name;
    public float time;

    private BaseUnit unit;
    public override void BeginState()
    {
        base.BeginState();

        if (GameSceneManager.Instance == null)
            return;

        StateMachine machine = parentState.parentGroup.parentMachine;

        unit = machine.GetMonoValue("Unit".GetHashCode()) as BaseUnit;
        if (unit == null || unit.GetGameInfo.life < 0)
            return;

        GameSceneManager.Instance.PlayMultyAudio(name, time);
    }

    public override void DoLateUpdate()
    {
        if (GameSceneManager.Instance == null)
            return;

        if (unit == null || unit.GetGameInfo.life < 0)
        {
            GameSceneManager.Instance.StopMultyAudio(name);
            return;
        }
    }
}
