/*
 * A player of the social service as the leaderboards and the manager know it. FirstName comes from
 * the user-data request when it has arrived, and from the first word of Name until then.
 */
using UnityEngine;

public class FacebookUser
{
    private string firstName;

    public string Id { get; set; }

    public string Name { get; set; }

    public string FirstName
    {
        get
        {
            if (firstName != null || Name == null)
            {
                return firstName;
            }
            return Name.Split(' ')[0];
        }
        set
        {
            firstName = value;
        }
    }

    public Texture ProfilePicture { get; set; }
}
