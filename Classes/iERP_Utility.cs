// ManageDataLog imports this namespace but uses nothing of it.
namespace iERP_Utility
{
}
