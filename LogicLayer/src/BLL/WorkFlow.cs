/*
 * Declares WorkFlow as an empty class with no members or behavior.
 */
using LogicLayer.Model;
using System.Data.SqlClient;
using LogicLayer.DAL;
using HostControler;
using Common;

namespace LogicLayer.BLL {
    public class WorkFlow {


    }
}
