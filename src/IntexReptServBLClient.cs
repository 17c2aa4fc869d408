/*
 * Declares a WCF contract whose single operation takes SQL text and returns a DataSet, and a
 * client that forwards each call through the channel of its configured endpoint.
 */
using System.Data;
using System.ServiceModel;

namespace WPFExcelReport
{
    [ServiceContract]
    public interface IIntexReptServBL
    {
        [OperationContract]
        DataSet GetDataSetBySql(string sql);
    }

    public partial class IntexReptServBLClient : ClientBase<IIntexReptServBL>, IIntexReptServBL
    {
        public IntexReptServBLClient()
        { }

        public DataSet GetDataSetBySql(string sql)
        {
            return Channel.GetDataSetBySql(sql);
        }
    }
}
