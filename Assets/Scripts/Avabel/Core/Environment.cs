/*
 * Holds a constant ping send interval and an isInheriting flag fixed at false.
 */
namespace Avabel.Core
{
  public class Environment
  {
    public Environment()
    {
    }

    public const float pingSendInterval = 10f;

    public static bool isInheriting => false;
  }
}
