// Stand-in for Firebase Cloud Messaging for Unity: its namespace only, so its using resolves.
namespace Firebase.Messaging { }
