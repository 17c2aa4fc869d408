/*
 * A DataSet subclass that adds no members of its own.
 */
using System.Data;

namespace ReflectionStudio.Core.Database
{
    public class INTEXDataSet : DataSet
    {
    }
}
