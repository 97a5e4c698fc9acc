/// <summary>
/// An AI_State subclass built from an EnemyController, with empty Enter, Update and Exit overrides.
/// </summary>
public class Chase_State : AI_State
{
    public Chase_State(EnemyController owner) : base(owner) { }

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
