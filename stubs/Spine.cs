// Stand-in for the Spine animation runtime (Spine, SkeletonRenderer): empty types; written for this project.
namespace Spine
{
    public class Skeleton
    {
    }
}

public class SkeletonRenderer : UnityEngine.MonoBehaviour
{
}
