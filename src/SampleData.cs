namespace SampleData
{
}

namespace SceneData
{
}

namespace Constants
{
}
