/*
 * Contract for render targets: a read-only sorting order plus before-update, update and reload
 * hooks.
 */
namespace FairyGUI
{
    public interface EMRenderTarget
    {
        int EM_sortingOrder
        {
            get;
        }

        void EM_BeforeUpdate();

        void EM_Update(UpdateContext context);

        void EM_Reload();
    }
}
