/*
 * Project base for procedures: each subclass must state whether it shows native dialogs rather
 * than UI ones.
 */
namespace StarForce
{
    public abstract class ProcedureBase : GameFramework.Procedure.ProcedureBase
    {
        /// <summary>
        /// 流程中是否使用原生对话框（此时 UI 资源可能尚未加载）。
        /// </summary>
        public abstract bool UseNativeDialog
        {
            get;
        }
    }
}
