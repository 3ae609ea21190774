/*
 * Enumerations of user profile attributes: gender, marital status, sexual orientation, ethnicity,
 * education and connection type. Each enum takes implicit values from zero in declaration order,
 * so its default is its first member, for example male for UserGender and other for UserEducation.
 * Reordering members changes the stored numbers.
 */
namespace FyberPlugin
{
    public enum UserGender
    {
        male,
        female,
        other,
    }

    public enum UserMaritalStatus
    {
        single,
        relationship,
        married,
        divorced,
        engaged,
    }

    public enum UserSexualOrientation
    {
        straight,
        bisexual,
        gay,
        unknown,
    }

    public enum UserEthnicity
    {
        asian,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other,
    }

    public enum UserEducation
    {
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate,
    }

    public enum UserConnection
    {
        wifi,
        three_g,
    }
}
