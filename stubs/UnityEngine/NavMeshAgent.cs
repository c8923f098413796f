// Stand-in for UnityEngine.NavMeshAgent (only declared by the scripts).
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour { }
}
