public partial class ImportDataLog
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected global::iERPToolBar iERPToolBar1;
    protected global::System.Web.UI.WebControls.HiddenField hdnUserId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    protected global::System.Web.UI.WebControls.HiddenField hdnBranchId;
    protected global::System.Web.UI.WebControls.HiddenField hdnRecordKeyId;
    protected global::System.Web.UI.WebControls.HiddenField hdnEquipmentId;
    protected global::System.Web.UI.WebControls.HiddenField hdnEquipmentType;
    protected global::System.Web.UI.WebControls.HiddenField hdnLoginComments;
    protected global::System.Web.UI.WebControls.HiddenField hdnGRowCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divChildBody;
    protected global::System.Web.UI.WebControls.TextBox txtEquipmentName;
    protected global::System.Web.UI.WebControls.TextBox txtEquipmentId1;
    protected global::System.Web.UI.WebControls.TextBox txtEquipmentId2;
    protected global::System.Web.UI.WebControls.TextBox txtEquipmentId3;
    protected global::System.Web.UI.WebControls.TextBox txtEquipmentId4;
    protected global::System.Web.UI.WebControls.TextBox txtEquipmnetLogRate;
    protected global::System.Web.UI.WebControls.TextBox txtActiveChannel;
    protected global::System.Web.UI.WebControls.TextBox txtStatus;
    protected global::System.Web.UI.WebControls.TextBox txtGridPageSize;
    protected global::System.Web.UI.WebControls.FileUpload ImpFU;
    protected global::System.Web.UI.WebControls.Button BtnImport;
    protected global::System.Web.UI.Timer tmrDataLog;
    protected global::System.Web.UI.WebControls.Label lblreccount;
    protected global::System.Web.UI.WebControls.Panel pnlGridDevice;
    protected global::System.Web.UI.WebControls.GridView GVDevice;
    protected global::System.Web.UI.WebControls.GridView GVProb;
}
