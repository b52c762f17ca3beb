/*
 * Builds the cells of one grid column in code. The grid calls InstantiateIn once for each row's
 * cell: a header gets a Literal with the column name, a data row gets a HyperLink or a Label, and
 * footers and other row types get nothing. The text of a data row is filled in only when the grid
 * binds data, by reading the named fields from that row's data item.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// A grid column template built in code: the header shows the column name; a data row shows the
/// column's value, as a link when the control type is "HyperLink".
/// </summary>
public class GridViewTemplate : ITemplate
{
    private readonly DataControlRowType rowType;
    private readonly string columnName;
    private readonly string navigateColumn;
    private readonly string controlType;

    public GridViewTemplate(DataControlRowType rowType, string columnName, string navigateColumn, string controlType)
    {
        this.rowType = rowType;
        this.columnName = columnName;
        this.navigateColumn = navigateColumn;
        this.controlType = controlType;
    }

    public void InstantiateIn(Control container)
    {
        if (rowType == DataControlRowType.Header)
        {
            container.Controls.Add(new Literal { Text = columnName });
            return;
        }
        if (rowType != DataControlRowType.DataRow) return;
        if (controlType == "HyperLink")
        {
            HyperLink link = new HyperLink();
            link.DataBinding += (sender, e) =>
            {
                // The naming container is the grid row, and its data item is the record whose
                // fields are read here.
                object item = DataBinder.GetDataItem(link.NamingContainer);
                link.Text = Convert.ToString(DataBinder.Eval(item, columnName));
                // An empty navigateColumn leaves the link without a URL, so it shows as plain
                // text.
                if (navigateColumn != "") link.NavigateUrl = Convert.ToString(DataBinder.Eval(item, navigateColumn));
            };
            container.Controls.Add(link);
        }
        else
        {
            Label label = new Label();
            label.DataBinding += (sender, e) => label.Text = Convert.ToString(DataBinder.Eval(DataBinder.GetDataItem(label.NamingContainer), columnName));
            container.Controls.Add(label);
        }
    }
}
