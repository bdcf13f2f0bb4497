/// <summary>
/// Marks an object that takes the virtual joystick's input (the battle manager).
/// </summary>
public interface IJoystick
{
}
