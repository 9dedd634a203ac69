/*
 * One menu's permission ints, each starting at 1 while MenuId starts at 0.
 */
namespace Brabevia
{
    public class UserGroupMenu
    {
        public int MenuId;
        public int Permit_Full=1 ;
        public int Permit_Modify =1;
        public int Permit_Create=1;
        public int Permit_Delete = 1;
        public int Permit_Access= 1;

    }
}
