<%@ WebService Language="C#" Class="BookCommunityService.AuthService" %>
