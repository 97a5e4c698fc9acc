/// <summary>
/// An AI_State subclass built from an EnemyController, with empty Enter, Update and Exit overrides.
/// </summary>
public class Idle_State : AI_State
{
    public Idle_State(EnemyController owner) : base(owner) { }

    public override void Enter()
    {
        
    }

    public override void Update()
    {
        
    }

    public override void Exit()
    {
        
    }
}
