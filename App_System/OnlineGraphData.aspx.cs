/*
 * Serves a live-graph data feed for the equipment id held in session. On load it fetches that
 * equipment's parameter rows, joins their real values with "|" and writes a label/value string,
 * then ends the response. Any exception is swallowed by the empty catch.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
public partial class OnlineGraphData : System.Web.UI.Page
{
    GeneralFunction GenFunction = new GeneralFunction();
    public long EquipmentMasterId;
    PopulateObject FillObject = new PopulateObject();
    protected void Page_PreInit(object sender, EventArgs e)
    {
        //Select the Color Theme
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        int Y_count = 0, i;
        try
        {
            // A session value of "0" skips the query, and the page renders its normal markup
            // instead. A missing session key throws here and lands in the empty catch.
            if (Session["EquipmentId"].ToString() != "0")
            {
                //Set ParameterName as blank
                iERP_DataLayer iERP = new iERP_DataLayer();
                SqlParameter[] parameters = new SqlParameter[2];
                DataSet ds = new DataSet();
                parameters[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
                parameters[1] = new SqlParameter("@ParameterName", SqlDbType.VarChar, 100);
                parameters[0].Value = Session["EquipmentId"];
                parameters[1].Value = "";
                ds = iERP.GetDataSet("EquipmentMasterParameter_ListData", parameters);
                Y_count = ds.Tables[0].Rows.Count;
                string strParameter = "";
                if (Y_count > 0)
                {
                    for (i = 0; i < Y_count; i++)
                    {
                        // Each value keeps a trailing separator, so values 12.5 and 30 become
                        // "12.5|30|".
                        strParameter = strParameter + ds.Tables[0].Rows[i]["ParameterRealValue"].ToString() + "|";
                    }
                    // Nothing is written when the equipment has no parameters; the label is the
                    // server's local time, e.g. "14:05:09". The answer is the data alone.
                    Response.Write("&label=" + DateTime.Now.ToString("HH:mm:ss") + "&value=" + strParameter);
                    // Ending the response here keeps the page markup out of the data string.
                    Response.End();
                }
            }
        }
        catch
        {
        }
    }
}
