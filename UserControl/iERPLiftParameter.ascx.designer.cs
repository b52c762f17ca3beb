public partial class iERPLiftParameter
{
    protected global::System.Web.UI.WebControls.GridView GVLiftStatus;
}
