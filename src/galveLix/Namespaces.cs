/*
 * The game's namespaces that some files import but whose types nothing uses any more; they are
 * declared here so those imports resolve.
 */
namespace galveLix.message
{
}

namespace galveLix.ads
{
}

namespace galveLix.analytics
{
}
